// The host's part of the scene: the objects and references that the engine's inspector would wire.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public GeneralManager GeneralManager;
    public KeyNoteManager KeyNoteManager;
    public LanguesManager LanguesManager;
    public NewAnimationManager NewAnimationManager;
    public MapManager MapManager;

    /// <summary>
    /// Counter behind Place; it is never reset, so each placed object in the process gets its own
    /// x: 1, 2, 3 and onward across builds.
    /// </summary>
    private static int Positions;

    public static Scene Build()
    {
        // Drops the objects and coroutines of any earlier build, so only this scene's scripts get
        // frames.
        Player.Clear();
        Scene MyScene = new Scene();
        // Camera.main looks up this object, so the field-of-view calls reach it.
        new GameObject("Main Camera").AddComponent<Camera>();

        GeneralManager MyGeneralManager = MyScene.GeneralManager = new GameObject("GeneralManager").AddComponent<GeneralManager>();
        MyGeneralManager.MyDataset = MyGeneralManager.gameObject.AddComponent<Dataset>();
        // Each line of monuments.txt, next to the executable, is split at ';': the first part
        // names the monument prefab, whose name the game later splits at '-' by language, and the
        // second its city point, which Place puts at its own x. A line with no ';' throws here.
        MyGeneralManager.MyDataset.MonumentTab = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "monuments.txt")).Select(Line => new Monument
        {
            Prefab = new GameObject(Line.Split(';')[0]),
            MapPoint = Place(new GameObject(Line.Split(';')[1])).gameObject
        }).ToArray();
        // Map points start hidden; the map screen shows those of solved levels.
        MyGeneralManager.DesactiveAllPoint();
        // Twenty row slots; a level shows as many as its answer has characters and deactivates the
        // rest.
        MyGeneralManager.Cases = Enumerable.Range(0, 20).Select(i => Slot()).ToArray();
        MyGeneralManager.UITextFinish = new GameObject("UITextFinish").AddComponent<Text>();

        // Fill hands langueBtn a bare GameObject, so the Image and Button that the language panel
        // greys out and disables are added below.
        MyScene.LanguesManager = MyGeneralManager.MyLanguesManager = Fill(new GameObject("LanguesManager").AddComponent<LanguesManager>());
        MyScene.LanguesManager.langueBtn.AddComponent<Image>();
        MyScene.LanguesManager.langueBtn.AddComponent<Button>();

        KeyNoteManager MyKeyNoteManager = MyScene.KeyNoteManager = MyGeneralManager.MyKeyNoteManager = new GameObject("KeyNoteManager").AddComponent<KeyNoteManager>();
        MyKeyNoteManager.MyGeneralManager = MyGeneralManager;
        MyKeyNoteManager.KeyCase = Enumerable.Range(0, 26).Select(i => new GameObject("KeyCase").AddComponent<Image>()).ToArray();
        MyKeyNoteManager.KeyBtn = Enumerable.Range(0, 26).Select(i => new GameObject("KeyBtn").AddComponent<Image>()).ToArray();
        MyKeyNoteManager.SpriteCase = Enumerable.Range(0, 3).Select(i => new Sprite { name = "SpriteCase" + i }).ToArray();
        MyKeyNoteManager.SpriteBtn = Enumerable.Range(0, 3).Select(i => new Sprite { name = "SpriteBtn" + i }).ToArray();

        // One manager, reachable from the scene and from KeyNoteManager, so the status line and
        // the key handling see the same object.
        NewAnimationManager MyAnimationManager = MyScene.NewAnimationManager = MyKeyNoteManager.MyAnimationManager = new GameObject("NewAnimationManager").AddComponent<NewAnimationManager>();
        MyAnimationManager.MyGeneralManager = MyGeneralManager;
        MyAnimationManager.MyMapManager = MyScene.MapManager = new GameObject("MapManager").AddComponent<MapManager>();
        MyScene.MapManager.MyGeneralManager = MyGeneralManager;
        MyAnimationManager.KeyNoteManager = MyKeyNoteManager.gameObject;
        // Runs after the references above are set: Fill only fills fields still null, so these are
        // kept.
        Fill(MyAnimationManager);
        // Fill leaves Ecran's material null, so a Material is set here for the game to put its
        // flipbook textures on.
        MyAnimationManager.Ecran.material = new Material();
        MyAnimationManager.GlobeiTweenEvent.method = "MoveTo";
        // Playing this event tweens the event's object to GOGlobeFinalTarget in one second.
        MyAnimationManager.GlobeiTweenEvent.args = iTween.Hash("position", MyAnimationManager.GOGlobeFinalTarget, "time", 1f);
        foreach (GameObject Page in new[] { MyAnimationManager.Page, MyAnimationManager.PageHard, MyAnimationManager.PageInGame, MyAnimationManager.PageHardInGame })
        {
            Page.AddComponent<MegaPageFlip>();
        }
        foreach (GameObject Hidden in new[] { MyAnimationManager.SettingsPanel, MyAnimationManager.SuccessPanel, MyAnimationManager.GamePanel, MyAnimationManager.CreditsPanel, MyAnimationManager.FinishPanel, MyAnimationManager.HelpsPanel, MyAnimationManager.MapPanel, MyAnimationManager.PageInGame, MyAnimationManager.PageHardInGame, MyAnimationManager.CamRender, MyAnimationManager.CroixIndic })
        {
            // The game starts on the menu: these screens and the in-game pages stay hidden until
            // an animation shows them.
            Hidden.SetActive(false);
        }
        return MyScene;
    }

    // A slot of the answer row: its highlight and button, and a child with the text and the expected letter.
    private static GameObject Slot()
    {
        GameObject Case = new GameObject("Case");
        Case.AddComponent<Image>();
        Case.AddComponent<Button>();
        GameObject Label = new GameObject("Text");
        Label.AddComponent<Text>();
        Label.AddComponent<KeyNoteEvent>();
        Label.transform.parent = Case.transform;
        return Case;
    }

    private static Transform Place(GameObject Target)
    {
        Target.transform.position = new Vector3(++Positions, 0, 0);
        return Target.transform;
    }

    // Gives every public field still empty an object of its type; a flipbook gets 14 named textures.
    private static T Fill<T>(T Target) where T : Component
    {
        foreach (FieldInfo Field in typeof(T).GetFields().Where(f => f.GetValue(Target) == null))
        {
            Type FieldType = Field.FieldType;
            if (FieldType == typeof(GameObject))
                Field.SetValue(Target, new GameObject(Field.Name));
            else if (FieldType == typeof(Transform))
                Field.SetValue(Target, Place(new GameObject(Field.Name)));
            else if (FieldType == typeof(Texture[]))
                Field.SetValue(Target, Enumerable.Range(0, 14).Select(i => new Texture { name = Field.Name + "[" + i + "]" }).ToArray());
            else if (FieldType.IsArray)
                Field.SetValue(Target, Array.CreateInstance(FieldType.GetElementType(), 0));
            else if (typeof(Component).IsAssignableFrom(FieldType))
                Field.SetValue(Target, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(FieldType).Invoke(new GameObject(Field.Name), null));
        }
        return Target;
    }
}
