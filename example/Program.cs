// The engine's part at run time: builds the scene, runs the frames and hands on the player's presses,
// read from standard input as "Component Method [arg]".
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // A single frame after building runs every script's Start, so saved prefs are read and the
        // first answer row is filled before the first command is read.
        Scene MyScene = Scene.Build();
        Player.Frame(0.02f);
        string Line;
        while ((Line = Console.ReadLine()) != null)
        {
            // At most three parts, so the argument may hold spaces: "KeyNoteManager Push A" gives
            // the field name, the method name and "A".
            string[] Words = Line.Trim().Split(' ', 3);
            // The first word must name a public field of Scene; otherwise GetField gives null and
            // so does Target, which leads to the message below.
            MonoBehaviour Target = (MonoBehaviour)typeof(Scene).GetField(Words[0])?.GetValue(MyScene);
            MethodInfo Method = Words.Length < 2 ? null : Target?.GetType().GetMethod(Words[1]);
            if (Method == null)
            {
                Console.WriteLine("No such component or method: " + Line);
                continue;
            }
            try
            {
                // Methods returning IEnumerator are started as coroutines by name, with no
                // argument; others get the third word converted to each parameter's type with the
                // invariant culture, so "0.5" reads the same in any locale.
                if (Method.ReturnType == typeof(IEnumerator))
                    Target.StartCoroutine(Method.Name);
                else
                    Method.Invoke(Target, Method.GetParameters().Select(p => Convert.ChangeType(Words[2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                // Frames run until no coroutine or tween on an active object remains, so the
                // status printed below shows where the animations end.
                while (Player.Pending)
                {
                    Player.Frame(0.02f);
                }
            }
            catch (Exception e)
            {
                // Invoke wraps a method's exception in another, so the inner message is the one
                // printed.
                Console.WriteLine((e.InnerException ?? e).Message);
            }
            Console.WriteLine(Status(MyScene));
        }
    }

    private static string Status(Scene MyScene)
    {
        NewAnimationManager Anim = MyScene.NewAnimationManager;
        string Row = string.Concat(MyScene.KeyNoteManager.EmptyCases.Select(c => c.GetComponentInChildren<Text>().text));
        var Screens = typeof(NewAnimationManager).GetFields().Where(f => f.Name.EndsWith("Panel")).Select(f => (GameObject)f.GetValue(Anim)).Where(p => p.activeSelf).Select(p => p.name);
        return "level " + (MyScene.GeneralManager.curantLevel + 1) + " | language " + MyScene.LanguesManager.IndexLangue
            + " | row " + Row + " @" + MyScene.KeyNoteManager.indexEmptyCases + " | screens " + string.Join(",", Screens)
            + " | ecran " + Anim.Ecran.material.mainTexture?.name + " | turn " + Anim.PageHardInGame.GetComponent<MegaPageFlip>().turn
            + "/" + Anim.PageInGame.GetComponent<MegaPageFlip>().turn + " | ville " + Anim.VilleName.text + " | finish " + MyScene.GeneralManager.UITextFinish.text;
    }
}
