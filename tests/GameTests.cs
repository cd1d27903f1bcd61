/*
 * Drives the game's scripts through the stub engine as a player would. Each test wipes the saved
 * prefs and sets its own, builds a fresh scene and runs one frame so every Start reads them. It
 * then calls the managers' public methods and runs frames until nothing is pending before
 * asserting. Scene objects, coroutines, PlayerPrefs and the erase event are process-wide statics,
 * so tests must not overlap, and the assembly turns off parallel runs. The expected words come
 * from monuments.txt: level 0 answers EIFFEL TOWER in English, level 1 is the Colosseum and level
 * 2 Big Ben.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Builds the scene with these saved prefs and runs its first frame, as the example does.
    private static Scene Start(params (string Key, int Value)[] Prefs)
    {
        // PlayerPrefs outlive a scene, so they are wiped before the test's own are set; with
        // PLAYERPREFS set in the environment this rewrites that file too.
        PlayerPrefs.DeleteAll();
        foreach (var Pref in Prefs)
        {
            PlayerPrefs.SetInt(Pref.Key, Pref.Value);
        }
        return Build();
    }

    /// <summary>
    /// Builds again without touching prefs, which is how a test checks that a saved choice survives
    /// a restart.
    /// </summary>
    private static Scene Build()
    {
        Scene MyScene = Scene.Build();
        Player.Frame(0.02f);
        return MyScene;
    }

    /// <summary>
    /// Loops as long as a coroutine or a tween on an active object remains; one that never finishes
    /// would keep this from returning.
    /// </summary>
    private static void Run()
    {
        while (Player.Pending)
        {
            Player.Frame(0.02f);
        }
    }

    /// <summary>
    /// Spaces are dropped because the row skips space slots by itself, so "BIG BEN" pushes B, I, G,
    /// B, E, N.
    /// </summary>
    private static void Type(Scene MyScene, string Letters)
    {
        foreach (char Letter in Letters.Replace(" ", ""))
        {
            MyScene.KeyNoteManager.Push(Letter.ToString());
        }
        Run();
    }

    /// <summary>
    /// One character per slot: "_" for an empty one, a space for a space slot, otherwise the letter
    /// typed or given as a clue.
    /// </summary>
    private static string Row(Scene MyScene)
    {
        return string.Concat(MyScene.KeyNoteManager.EmptyCases.Select(c => c.GetComponentInChildren<Text>().text));
    }

    private static Vector3 At(GameObject Target)
    {
        return Target.transform.position;
    }

    [Fact]
    public void StartsOnTheSavedLevelWithAnEmptyRow()
    {
        Scene MyScene = Start(("curantLevel", 2));
        GameObject[] Cases = MyScene.KeyNoteManager.EmptyCases;

        // Level 2 comes from the saved curantLevel; Instantiate adds "(Clone)" to the prefab name.
        Assert.Equal("Big Ben-Big Ben-Big Ben(Clone)", MyScene.GeneralManager.PrefabMonumentInGame.name);
        Assert.Equal("BIG BEN", string.Concat(Cases.Select(c => c.GetComponentInChildren<KeyNoteEvent>().Letter)));
        Assert.Equal("___ ___", Row(MyScene));
        Assert.False(Cases[3].GetComponent<Button>().enabled);
        Assert.True(Cases[4].GetComponent<Button>().enabled);
        Assert.Equal(Color.gray, Cases[0].GetComponent<Image>().color);
        Assert.Equal(0, MyScene.KeyNoteManager.indexEmptyCases);
    }

    [Fact]
    public void TypingTheWordTurnsToTheNextLevel()
    {
        // A saved clue count lets the test check that finishing the level resets it to zero.
        Scene MyScene = Start(("indexIndice", 1));
        NewAnimationManager Anim = MyScene.NewAnimationManager;
        Type(MyScene, "EIFFEL");
        // Six letters fill slots 0 to 5 and the cursor jumps over the space at 6, landing on 7.
        Assert.Equal(7, MyScene.KeyNoteManager.indexEmptyCases);

        // A wrong last letter stays on the last slot and starts nothing; the right one overwrites it.
        Type(MyScene, "TOWEX");
        Assert.Equal("EIFFEL TOWEX", Row(MyScene));
        // Slot 11 is the last of the twelve, and the wrong letter leaves the cursor there.
        Assert.Equal(11, MyScene.KeyNoteManager.indexEmptyCases);
        Assert.False(Anim.PageInGame.activeSelf);
        Type(MyScene, "R");

        // The right letter ends the level: the level is counted up and saved, and the row now
        // waits for the nine letters of the next answer.
        Assert.Equal(1, MyScene.GeneralManager.curantLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("curantLevel"));
        Assert.Equal(0, MyScene.GeneralManager.indexIndice);
        Assert.Equal("_________", Row(MyScene));
        Assert.Equal("Colosseum-Colisee-Coliseo(Clone)", MyScene.GeneralManager.PrefabMonumentInGame.name);
        // The in-game page ends fully turned and hidden again once the success animation has run.
        Assert.Equal(100f, Anim.PageInGame.GetComponent<MegaPageFlip>().turn);
        Assert.False(Anim.PageInGame.activeSelf);
    }

    [Fact]
    public void EraseClearsTheSlotAndStepsBackOverSpaces()
    {
        Scene MyScene = Start();
        List<string> Erased = new List<string>();
        // OnErase is static and outlives the scene, so the listener is taken off again before the
        // test ends.
        KeyNoteManager.EraseAction Listener = Letter => Erased.Add(Letter);
        KeyNoteManager.OnErase += Listener;
        Type(MyScene, "EIFFELT");
        // After EIFFELT the cursor is on 8, and focusing 7 puts it on the T. The two erases report
        // T then L and leave the cursor on 4: slot 5 is cleared and the space at 6 is stepped
        // over.
        MyScene.KeyNoteManager.Focus(7);
        MyScene.KeyNoteManager.Erase();
        MyScene.KeyNoteManager.Erase();
        Assert.Equal("EIFFE_ _____", Row(MyScene));
        Assert.Equal(4, MyScene.KeyNoteManager.indexEmptyCases);

        // On slot 0 it clears the letter and stays.
        MyScene.KeyNoteManager.Focus(0);
        MyScene.KeyNoteManager.Erase();
        KeyNoteManager.OnErase -= Listener;
        Assert.Equal(new[] { "T", "L", "E" }, Erased);
        Assert.Equal("_IFFE_ _____", Row(MyScene));
        Assert.Equal(0, MyScene.KeyNoteManager.indexEmptyCases);
    }

    [Fact]
    public void FocusMovesTheHighlightOnly()
    {
        Scene MyScene = Start();
        Type(MyScene, "EI");
        // The highlight goes to slot 0 and slot 2, next after EI, is clear; the typed letters
        // stay.
        MyScene.KeyNoteManager.Focus(0);
        Assert.Equal(Color.gray, MyScene.KeyNoteManager.EmptyCases[0].GetComponent<Image>().color);
        Assert.Equal(Color.clear, MyScene.KeyNoteManager.EmptyCases[2].GetComponent<Image>().color);
        Assert.Equal("EI____ _____", Row(MyScene));
    }

    [Fact]
    public void KeySkinChangesEveryKey()
    {
        KeyNoteManager Keys = Start().KeyNoteManager;
        Keys.ChangeKeyColor(2);
        Assert.All(Keys.KeyCase, k => Assert.Same(Keys.SpriteCase[2], k.sprite));
        Assert.All(Keys.KeyBtn, k => Assert.Same(Keys.SpriteBtn[2], k.sprite));
    }

    [Fact]
    public void CluesShowTheFirstLetters()
    {
        Scene MyScene = Start(("indexIndice", 2));
        MyScene.GeneralManager.HelpActif = true;
        // With two saved clues and help on, the row after one key press holds only the clue
        // letters E and I, and the clue slots stop being free.
        Type(MyScene, "X");
        Assert.Equal("EI____ _____", Row(MyScene));
        Assert.False(MyScene.KeyNoteManager.EmptyCases[1].GetComponentInChildren<KeyNoteEvent>().free);
    }

    [Fact]
    public void LanguageFollowsTheSystemThenTheSavedChoice()
    {
        // Application.systemLanguage reads the current UI culture, so the test sets it and
        // restores it in finally for the tests that follow.
        CultureInfo Culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal(0, Start().LanguesManager.IndexLangue);
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Scene MyScene = Start();
            // A French system gives the French answer of level 0, four letters and six.
            Assert.Equal("____ ______", Row(MyScene));

            LanguesManager Langues = MyScene.LanguesManager;
            Langues.OpenLanguePanel();
            Run();
            // Opening the panel tweens each language button to its target, and the panel's own
            // button is greyed out and disabled.
            Assert.Equal(Langues.TargetFrPost.position, At(Langues.FrButton));
            Assert.Equal(Langues.TargetEngPost.position, At(Langues.EngButton));
            Assert.Equal(Langues.TargetSpPost.position, At(Langues.SpButton));
            Assert.Equal(Color.gray, Langues.langueBtn.GetComponent<Image>().color);
            Assert.False(Langues.langueBtn.GetComponent<Button>().enabled);

            Langues.ChoseLange(2);
            Assert.Equal(2, PlayerPrefs.GetInt("IndexLangue"));
            // The saved choice outweighs the French culture on the next build, which shows the
            // Spanish answer of five and six letters.
            Assert.Equal("_____ ______", Row(Build()));
        }
        finally
        {
            CultureInfo.CurrentUICulture = Culture;
        }
    }

    [Fact]
    public void PlayOpensTheGamePageAndBackClosesIt()
    {
        Scene MyScene = Start();
        NewAnimationManager Anim = MyScene.NewAnimationManager;
        Anim.PlayAnim();
        Anim.MenuPanel.SetActive(true);
        Anim.PlayAnim();
        // Right after a second PlayAnim, before any frame, the menu is still shown; the game
        // screen appears only once the frames have run.
        Assert.True(Anim.MenuPanel.activeSelf);
        Run();
        Assert.True(Anim.GamePanel.activeSelf);
        Assert.Equal(100f, Anim.PageHardInGame.GetComponent<MegaPageFlip>().turn);
        // TabNewTex1[13] is the last of the 14 textures Fill made, so the flipbook played to its
        // end.
        Assert.Equal("TabNewTex1[13]", Anim.Ecran.material.mainTexture.name);
        Assert.Equal(Anim.TargetMonumentIcon.position, At(MyScene.GeneralManager.PrefabMonumentInGame));

        Anim.PlayAnimBack();
        Run();
        Assert.False(Anim.GamePanel.activeSelf);
        Assert.True(Anim.MenuPanel.activeSelf);
        Assert.Equal(0f, Anim.PageHardInGame.GetComponent<MegaPageFlip>().turn);
    }

    [Fact]
    public void MapShowsTheSolvedMonumentsAtTheirCities()
    {
        Scene MyScene = Start(("curantLevel", 2));
        Monument[] Monuments = MyScene.GeneralManager.MyDataset.MonumentTab;
        // The private list itself is held, so the later emptying by MapAnimBack shows in Copies.
        List<GameObject> Copies = (List<GameObject>)typeof(MapManager).GetField("ImgBack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MyScene.MapManager);
        MyScene.NewAnimationManager.MapAnim();
        Run();
        Assert.True(MyScene.NewAnimationManager.MapPanel.activeSelf);
        // At level 2 the two solved levels, 0 and 1, each get a copy at their city point, and that
        // point is made visible; level 2's point stays hidden.
        Assert.Equal(new[] { Monuments[0].Prefab.name + "(Clone)", Monuments[1].Prefab.name + "(Clone)" }, Copies.Select(c => c.name));
        Assert.Equal(At(Monuments[1].MapPoint), At(Copies[1]));
        Assert.True(Monuments[1].MapPoint.activeSelf);
        Assert.False(Monuments[2].MapPoint.activeSelf);

        GameObject Copy = Copies[0];
        MyScene.NewAnimationManager.MapAnimBack();
        Run();
        Assert.Empty(Copies);
        Assert.False(Copy.activeSelf);
        Assert.True(MyScene.NewAnimationManager.MenuPanel.activeSelf);
    }

    [Fact]
    public void SettingsAndCreditsThereAndBack()
    {
        NewAnimationManager Anim = Start().NewAnimationManager;
        Anim.SettingsAnim();
        Run();
        Assert.True(Anim.SettingsPanel.activeSelf);
        Anim.CreditsAnim();
        Run();
        Assert.True(Anim.CreditsPanel.activeSelf);
        Assert.False(Anim.SettingsPanel.activeSelf);
        Anim.CreditsAnimBack();
        Run();
        Assert.False(Anim.CreditsPanel.activeSelf);
        Anim.SettingsAnimBack();
        Run();
        Assert.False(Anim.SettingsPanel.activeSelf);
        Assert.True(Anim.MenuPanel.activeSelf);
        Assert.Equal("TabNewTex2[0]", Anim.Ecran.material.mainTexture.name);
    }

    [Fact]
    public void ClueMapNamesTheCityAndCountsTheClue()
    {
        Scene MyScene = Start(("curantLevel", 2), ("IndexLangue", 1));
        NewAnimationManager Anim = MyScene.NewAnimationManager;
        Anim.PlayAnim();
        Run();
        Anim.IndiceMapAnim();
        Run();
        Assert.True(Anim.HelpsPanel.activeSelf);
        Assert.Equal("LONDRES", Anim.VilleName.text);
        // With IndexLangue 1 the city name reads LONDRES, and the cross sits on level 2's map
        // point.
        Assert.Equal(At(MyScene.GeneralManager.MyDataset.MonumentTab[2].MapPoint), At(Anim.CroixIndic));

        Anim.IndiceMapAnimBack();
        Run();
        Assert.True(Anim.GamePanel.activeSelf);
        Assert.Equal(100f, Anim.PageHardInGame.GetComponent<MegaPageFlip>().turn);
        Type(MyScene, "BIG BEN");
        // A clue map opened during the level counts once in HelpCount when the level is solved.
        Assert.Equal(1, PlayerPrefs.GetInt("HelpCount"));
    }

    [Fact]
    public void SolvingTheLastLevelShowsTheFinish()
    {
        // Level 99 is taken as the last; the finish text comes in Spanish (IndexLangue 2) and
        // reports the 3 clues already saved in HelpCount.
        Scene MyScene = Start(("curantLevel", 99), ("IndexLangue", 2), ("HelpCount", 3));
        MyScene.NewAnimationManager.PlayAnim();
        Run();
        Type(MyScene, "VOORTREKKER MONUMENT");
        Assert.True(MyScene.NewAnimationManager.FinishPanel.activeSelf);
        Assert.Equal("Usted ha completado el juego con la utilización de 3 pistas y 0 preguntas sobre Facebook !", MyScene.GeneralManager.UITextFinish.text);
    }

    [Fact]
    public void GlobeMovesToTheMapAndBack()
    {
        Scene MyScene = Start();
        NewAnimationManager Anim = MyScene.NewAnimationManager;
        Monument[] Monuments = MyScene.GeneralManager.MyDataset.MonumentTab;
        Monuments[0].MapPoint.SetActive(true);
        Monuments[1].MapPoint.SetActive(true);
        // A distinctive rotation, so the assertion below can tell it was copied onto the monument.
        Anim.TargetMonumentIcon.rotation = new Quaternion(0, 1, 0, 0);
        Anim.MapMoveHelp();
        Run();
        Assert.False(Monuments[0].MapPoint.activeSelf);
        Assert.Equal(Anim.TargetHelpButton.position, At(Anim.HelpButton));
        Assert.Equal(Anim.TargetKeyNoteManager.position, At(Anim.KeyNoteManager));
        Assert.Equal(Anim.TargetMonumentIcon.rotation, MyScene.GeneralManager.PrefabMonumentInGame.transform.rotation);
        // The globe ends on its final target at a quarter of its scale, and the globe's tween
        // event moves its own object there too.
        Assert.Equal(Anim.GOGlobeFinalTarget.position, At(Anim.GOGlobe));
        Assert.Equal(new Vector3(0.25f, 0.25f, 0.25f), Anim.GOGlobe.transform.localScale);
        Assert.Equal(Anim.GOGlobeFinalTarget.position, At(Anim.GlobeiTweenEvent.gameObject));
        Assert.True(Anim.GlobeCollider.enabled);

        Anim.MenuPanel.SetActive(false);
        // MapMove acts at once, with no frame run: point 1 and the globe are hidden and the menu
        // is shown.
        Anim.MapMove();
        Assert.False(Monuments[1].MapPoint.activeSelf);
        Assert.False(Anim.GOGlobe.activeSelf);
        Assert.True(Anim.MenuPanel.activeSelf);
    }

    [Fact]
    public void CameraAndTeleports()
    {
        Scene MyScene = Start(("indexIndice", 2));
        NewAnimationManager Anim = MyScene.NewAnimationManager;
        Anim.FOVUpdate(30f);
        Assert.Equal(30f, Camera.main.fieldOfView);

        Anim.GamePanel.SetActive(true);
        Anim.Teleport();
        Run();
        Assert.Equal(Anim.RightTarget.position, At(Anim.GamePanel));
        // Teleport also ends the level: the level goes up to 1, the saved clue count goes back to
        // 0 and the row waits for the nine letters of the Colosseum.
        Assert.Equal(1, MyScene.GeneralManager.curantLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("indexIndice"));
        Assert.Equal("_________", Row(MyScene));

        Anim.SuccessPanel.SetActive(true);
        Anim.Teleport2();
        Run();
        Assert.Equal(Anim.RightTarget.position, At(Anim.SuccessPanel));
        Assert.Equal("Colosseum-Colisee-Coliseo(Clone)", MyScene.GeneralManager.PrefabMonumentInGame.name);
    }
}
