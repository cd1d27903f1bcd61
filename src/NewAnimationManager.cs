/*
 * Drives the screen transitions between the menu, game, map, settings, credits, clue-map and
 * finish panels. Most transitions play a 13-frame flip-book on the Ecran material, forward for
 * frames 0 to 12 and backward for 12 to 0, with one texture array per destination, then switch the
 * target panel on. Page turns tween a 0–100 value through iTween into MegaPageFlip.turn, and
 * onComplete callbacks chain each step to the next. Busy guards the play, map and settings entry
 * points and their returns. CamRender is switched on for a single frame whenever panels are
 * swapped under a page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NewAnimationManager : MonoBehaviour
{
    public AudioSource AudioPage, AudioPage2;
    /// <summary>
    /// Set by the guarded entry methods and cleared at the end of their last step; while it is true
    /// those methods ignore further presses. Credits, success, clue-map and finish transitions
    /// neither check nor set it.
    /// </summary>
    public bool Busy = false;
    public GameObject GamePanelBackButton;
    public GeneralManager MyGeneralManager;
    public MapManager MyMapManager;
    public RtsCamera MyRtsCamera;
    public Transform RightTarget, MiddleTarget, LeftTarget;
    public GameObject MenuPanel, SettingsPanel, SuccessPanel, GamePanel, CreditsPanel, FinishPanel, HelpsPanel;
   //Animation Titre
    public GameObject Titre;
    public Transform TitreInitTarget, TitreFinalTarget;
    // Animation Contenair des levels
    public GameObject LevelHead;
    public Transform LevelHeadInitTarget, LevelHeadFinalTarget;
    // Animation Level Text
    public GameObject LevelText;
    public Transform LevelTextInitTarget, LevelTextFinalTarget;
    // Animation Play Button
    public GameObject PlayButton;
    public Transform PlayButtonInitTarget, PlayButtonFinalTarget;
    // Animation Button Map Button
    public GameObject MapButton;
    // Transform Button Map Button
    public Transform MapButtonInitTarget, MapButtonFinalTarget;
    // Animation Button settings
    public GameObject SettingsButton;
    //  Transform Button settings
    public Transform SettingsButtonInitTarget, SettingsButtonFinalTarget;
    //Animation Bouton BackMap
    public GameObject MapBackButton;
    public Transform TargetMapBackButton, TargetMapBackButtonBack;
    //Animation Globe
    public GameObject GOGlobe;
    public Transform GOGlobeInitTarget, GOGlobeFinalTarget;
    public Collider GlobeCollider;
    public RtsCameraMouse RtsCameraMouseScript;
    public iTweenEvent GlobeiTweenEvent;
    public float GlobeMapSize;
    //Animation du monument contenu sur la Map
    public Transform TargetMonumentIcon, TargetMonumentIconBack;
    // Animation du bouton d'aide
    public GameObject HelpButton;
    public Transform TargetHelpButton, TargetHelpButtonBack;
    // Animation du clavier
    public GameObject KeyNoteManager;
    public Transform TargetKeyNoteManager, TargetKeyNoteManagerBack;
    // Animation du bouton d'arriere des map d'indices
    public GameObject MapIndiceBackButton;
    // Animation des credits et du globus
    public GameObject[] GOToMove;
    public Transform[] GOInitTarget, GOFinalTarget;



    public GameObject MapPanel;

    //Animation Switch relatives à la camera
    private float FOV;
    public Transform TargetMainCam;

    public MeshRenderer Ecran;
    /// <summary>
    /// Flip-book frames for Ecran, one array per transition: 1 game, 2 settings, 3 credits, 4 map,
    /// 5 clue map, 6 finish. The loops read indexes 0 to 12, and TabNewTex1 is also read at 13, so
    /// it needs at least 14 textures.
    /// </summary>
    public Texture[] TabNewTex1;
    public Texture[] TabNewTex2;
    public Texture[] TabNewTex3;
    public Texture[] TabNewTex4;
    public Texture[] TabNewTex5;
    public Texture[] TabNewTex6;

    public GameObject Page;
    public GameObject PageHard;

    public GameObject PageInGame;
    public GameObject PageHardInGame;

    public GameObject CamRender;

    public GameObject CroixIndic;
    public Text VilleName;




    // Cinématique d'intro play
    public void PlayAnim()
    {
        if (!Busy)
        {
            Busy = true;
            MenuPanel.SetActive(false);
            StartCoroutine("CinematicPlay");
        }
    }

    public IEnumerator CinematicPlay()
    {
        // 13 frames at 0.08 s each take just over one second before the game page opens.
        for (int i = 0; i < 13; i++)
        {
            Ecran.material.mainTexture = TabNewTex1[i];
            yield return new WaitForSeconds(0.08f);
        }

        AudioPage.Play();
        PageHardInGame.SetActive(true);
        // Shows CamRender for exactly one frame while the game panel is switched in.
        StartCoroutine("CamRenderWait3");
        yield return new WaitForEndOfFrame();
        // Frame 13 appears only on the opening path, never in the backward loops.
        Ecran.material.mainTexture = TabNewTex1[13];
        GamePanel.SetActive(true);
        GamePanel.layer = 1;
        // Opens the hard page from 0 to 100 over 2 s through PageHardUpdate.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 100f, "onupdatetarget", gameObject, "onupdate", "PageHardUpdate", "time", 2f, "easeType", iTween.EaseType.linear));
        GamePanel.transform.position = MenuPanel.transform.position;
        MyGeneralManager.PrefabMonumentInGame.transform.position = TargetMonumentIcon.position;
        MyGeneralManager.PrefabMonumentInGame.transform.rotation = TargetMonumentIcon.rotation;
        // Busy is cleared once the 2 s flip has ended.
        yield return new WaitForSeconds(2f);
        Busy = false;
    }

    public IEnumerator CamRenderWait3()
    {
        CamRender.SetActive(true);
        yield return new WaitForEndOfFrame();
        CamRender.SetActive(false);

    }


    // Cinematiques de retour jeu vers menu
    public void PlayAnimBack()
    {
        if (!Busy)
        {
            Busy = true;
            AudioPage.Play();
            // Closes the hard page in 1 s, then PlayAnimBack2 hides the game and runs the backward
            // flip-book. Busy stays true across that whole chain and is cleared only by
            // CinematicPlayBack.
            iTween.ValueTo(gameObject, iTween.Hash("from", 100f, "to", 0f, "onupdatetarget", gameObject, "onupdate", "PageHardUpdate", "time", 1f, "easeType", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "PlayAnimBack2"));

        }
    }

    public void PlayAnimBack2()
    {
        PageHardInGame.SetActive(false);
        GamePanel.SetActive(false);
        StartCoroutine("CinematicPlayBack");
    }

    public IEnumerator CinematicPlayBack()
    {


        // Runs from 12 down to 0, so the extra frame 13 shown during play is not replayed.
        for (int i = 12; i >= 0; i--)
        {
            Ecran.material.mainTexture = TabNewTex1[i];
            yield return new WaitForSeconds(0.08f);
        }

        MenuPanel.SetActive(true);

        Busy = false;
    }

    // Cinématique d'intro Map
    public void MapAnim()
    {
        if (!Busy)
        {
            Busy = true;
            MenuPanel.SetActive(false);
            StartCoroutine("CinematicMapAnim");
        }

    }

    public IEnumerator CinematicMapAnim()
    {
        for (int i = 0; i < 13; i++)
        {
            Ecran.material.mainTexture = TabNewTex4[i];
            yield return new WaitForSeconds(0.08f);
        }

        MapPanel.SetActive(true);
        // Lance la Cinématique de la carte
        MyMapManager.StartMap();
        Busy = false;
    }


    // Cinématque de retour de la Map au menu
    public void MapAnimBack()
    {
        if (!Busy)
        {
            Busy = true;
            MapPanel.SetActive(false);
            // Map images are cleared before the backward flip-book starts, while the map panel is
            // already hidden.
            MyMapManager.DestroyImgBack();
            StartCoroutine("CinematicMapAnimBack");
        }
    }

    public IEnumerator CinematicMapAnimBack()
    {
        for (int i = 12; i >= 0; i--)
        {
            Ecran.material.mainTexture = TabNewTex4[i];
            yield return new WaitForSeconds(0.08f);
        }

        MenuPanel.SetActive(true);

        Busy = false;
    }


    public void MapMove()
    {
        // Performs no Busy check and plays no flip-book; it resets the points, hides the globe and
        // shows the menu at once.
        MyGeneralManager.DesactiveAllPoint();
        GOGlobe.SetActive(false);
        MenuPanel.SetActive(true);
    }


    public void FOVUpdate(float newValue)
    {

        // Camera.main is the camera tagged MainCamera; the new value replaces the field of view
        // directly.
        Camera.main.fieldOfView = newValue;
    }



    // Cinématique vers panel settings
    public void SettingsAnim()
    {
        if (!Busy)
        {
            Busy = true;
            MenuPanel.SetActive(false);
            StartCoroutine("CinematicSettings");
        }
    }

    public IEnumerator CinematicSettings()
    {
        for (int i = 0; i < 13; i++)
        {
            Ecran.material.mainTexture = TabNewTex2[i];
            yield return new WaitForSeconds(0.08f);
        }

        SettingsPanel.SetActive(true);

        Busy = false;
    }


    // Cinématique retour du panel settings mennu

    public void SettingsAnimBack()
    {
        if (!Busy)
        {
            Busy = true;
            SettingsPanel.SetActive(false);
            StartCoroutine("CinematicSettingsBack");
        }
    }

    public IEnumerator CinematicSettingsBack()
    {
        for (int i = 12; i >= 0; i--)
        {
            Ecran.material.mainTexture = TabNewTex2[i];
            yield return new WaitForSeconds(0.08f);
        }

        MenuPanel.SetActive(true);

        Busy = false;

    }


    // Cinématique vers panel credits
    public void CreditsAnim()
    {
        // Unlike the settings transitions, credits ignore Busy, so a repeated press starts a
        // second coroutine.
        SettingsPanel.SetActive(false);
        StartCoroutine("CinematicCredits");
    }

    public IEnumerator CinematicCredits()
    {
        for (int i = 0; i < 13; i++)
        {
            Ecran.material.mainTexture = TabNewTex3[i];
            yield return new WaitForSeconds(0.08f);
        }

        CreditsPanel.SetActive(true);
    }


    // Cinématique retour du panel Credits

    public void CreditsAnimBack()
    {
        CreditsPanel.SetActive(false);
        StartCoroutine("CinematicCreditsBack");
    }

    public IEnumerator CinematicCreditsBack()
    {
        for (int i = 12; i >= 0; i--)
        {
            Ecran.material.mainTexture = TabNewTex3[i];
            yield return new WaitForSeconds(0.08f);
        }

        SettingsPanel.SetActive(true);

    }

    public void PageHardUpdate(float newValue)
    {
        // Receives each interpolated value from the iTween ValueTo calls; 0 is a closed page and
        // 100 a fully turned one.
        PageHardInGame.GetComponent<MegaPageFlip>().turn = newValue;

    }

    public void PageUpdate(float newValue)
    {

        PageInGame.GetComponent<MegaPageFlip>().turn = newValue;

    }

    public void PageComplete()
    {
        // Called when the 3 s success page turn ends, hiding the page that covered the level swap.
        PageInGame.SetActive(false);
    }

    public IEnumerator CamRenderWait()
    {
        // The game panel is swapped for the success panel while CamRender is up for one frame.
        CamRender.SetActive(true);
        yield return new WaitForEndOfFrame();
        GamePanel.SetActive(false);
        SuccessPanel.SetActive(true);
        CamRender.SetActive(false);
    }

    // Methode apres aniamation Level Anim
    public void Teleport()
    {
        // A 0.001 s move acts as an instant jump of the game panel to RightTarget.
        iTween.MoveTo(GamePanel, iTween.Hash("time", 0.001f, "position", RightTarget));
        MyGeneralManager.InitGeneralLevel();
        MyGeneralManager.indexIndice = 0;
        // The clue index is reset both in memory and in PlayerPrefs, so a restart also begins with
        // no clues shown.
        PlayerPrefs.SetInt("indexIndice", 0);
        MyGeneralManager.HelpActif = false;
        
    }


    // Cinématique de Success
    public void SuccessAnim()
    {
        // curantLevel is counted from 0, so clearing level 99 reaches 100 and opens the finish
        // sequence; levels 0 to 98 play the success page turn.
        if (MyGeneralManager.curantLevel + 1 == 100)
        {
            FinishAnim();
        }
        else
        {
            
            PageInGame.SetActive(true);
            // The coroutine rebuilds the next level at the end of this frame, underneath the page
            // that is starting to turn.
            StartCoroutine("CamRenderWait2");
            AudioPage2.Play();
            // The 3 s page turn drives PageUpdate and hides the page through PageComplete when it
            // ends.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 100f, "onupdatetarget", gameObject, "onupdate", "PageUpdate", "time", 3f, "easeType", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "PageComplete"));
        }

    }

    public IEnumerator CamRenderWait2()
    {
        CamRender.SetActive(true);
        yield return new WaitForEndOfFrame();
        GamePanel.SetActive(true);
        // The level is reset before InitNextImagePrefabLevel loads the next image, and the clue
        // state is cleared in between.
        MyGeneralManager.InitGeneralLevel();
        MyGeneralManager.indexIndice = 0;
        PlayerPrefs.SetInt("indexIndice", 0);
        MyGeneralManager.HelpActif = false;
        MyGeneralManager.InitNextImagePrefabLevel();
        // The monument prefab is snapped back onto its icon target for the new level.
        MyGeneralManager.PrefabMonumentInGame.transform.position = TargetMonumentIcon.position;
        MyGeneralManager.PrefabMonumentInGame.transform.rotation = TargetMonumentIcon.rotation;
        SuccessPanel.SetActive(false);
        CamRender.SetActive(false);

    }

    public void Teleport2()
    {
        // Same instant-jump trick as Teleport, applied to the success panel, which also makes the
        // globe clickable again.
        iTween.MoveTo(SuccessPanel, iTween.Hash("time", 0.001f, "position", RightTarget));
        GlobeCollider.enabled = true;
        MyGeneralManager.InitNextImagePrefabLevel();
    }


    public void NextMonumentAnim()
    {
        
    }


    public void IndiceMapAnim()
    {
        // The back button is hidden during the page close and shown again in PlayAnimBack3.
        GamePanelBackButton.SetActive(false);
        // Closes the hard page in 1 s and then chains to PlayAnimBack3, which starts the clue-map
        // flip-book.
        iTween.ValueTo(gameObject, iTween.Hash("from", 100f, "to", 0f, "onupdatetarget", gameObject, "onupdate", "PageHardUpdate", "time", 1f, "easeType", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "PlayAnimBack3"));
    }

    public void PlayAnimBack3()
    {
        PageHardInGame.SetActive(false);
        GamePanel.SetActive(false);
        GamePanelBackButton.SetActive(true);
        StartCoroutine("CinematicIndiceMapAnim");
    }

    public IEnumerator CinematicIndiceMapAnim()
    {
        for (int i = 0; i < 13; i++)
        {
            Ecran.material.mainTexture = TabNewTex5[i];
            yield return new WaitForSeconds(0.08f);
        }

        //Lance l'affichage du panel
        HelpsPanel.SetActive(true);
        
        // Affichage du nom de la ville sur le panel d'indice Map
        string[] Ville = MyGeneralManager.MyDataset.MonumentTab[MyGeneralManager.curantLevel].MapPoint.name.Split('-');
        // The map point's name holds one city name per language separated by '-' and is indexed by
        // IndexLangue. For example, "A-B-C" with IndexLangue 1 shows "B". The name needs at least
        // IndexLangue + 1 parts.
        VilleName.text = Ville[MyGeneralManager.MyLanguesManager.IndexLangue].ToUpper();
        // Active la croix sur la ville
        CroixIndic.SetActive(true);
        // The cross marker is placed at the world position of the current level's map point.
        CroixIndic.transform.position = MyGeneralManager.MyDataset.MonumentTab[MyGeneralManager.curantLevel].MapPoint.transform.position;
       
    }

    public void FinishAnim()
    {
        AudioPage.Play();
        // Same 1 s page close as the return to the menu, but it chains to PlayAnimBack4 and the
        // finish flip-book instead.
        iTween.ValueTo(gameObject, iTween.Hash("from", 100f, "to", 0f, "onupdatetarget", gameObject, "onupdate", "PageHardUpdate", "time", 1f, "easeType", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "PlayAnimBack4"));

    }

    public void PlayAnimBack4()
    {
        PageHardInGame.SetActive(false);
        GamePanel.SetActive(false);
        StartCoroutine("CinematicIndiceFinishAnim");
    }


    public IEnumerator CinematicIndiceFinishAnim()
    {
        for (int i = 0; i < 13; i++)
        {
            Ecran.material.mainTexture = TabNewTex6[i];
            // Uses 0.1 s per frame, so this flip-book lasts about 1.3 s instead of about 1.04 s.
            yield return new WaitForSeconds(0.1f);
        }

        //Lance l'affichage du panel
        FinishPanel.SetActive(true);

        // PlayerPrefs.GetInt returns 0 for a missing key, so unused counters read as zero. Entries
        // 0, 1 and 2 are English, French and Spanish, in the same order as IndexLangue.
        MyGeneralManager.FinishText[0] = "You have completed the game with using " + PlayerPrefs.GetInt("HelpCount") + " clues and  " + PlayerPrefs.GetInt("HelpFBCount") + " Facebook Helps !";
        MyGeneralManager.FinishText[1] = "Vous avez terminé le jeu en utilisant " + PlayerPrefs.GetInt("HelpCount") + " indices et " + PlayerPrefs.GetInt("HelpFBCount") + " aides sur Facebook !";
        MyGeneralManager.FinishText[2] = "Usted ha completado el juego con la utilización de " + PlayerPrefs.GetInt("HelpCount") + " pistas y " + PlayerPrefs.GetInt("HelpFBCount") + " preguntas sobre Facebook !";

        // The text is chosen after all three strings are built, using the current IndexLangue.
        MyGeneralManager.UITextFinish.text = MyGeneralManager.FinishText[MyGeneralManager.MyLanguesManager.IndexLangue];


    }



    public void MapMoveHelp()
    {
        // gestion apparition des spheres
        MyGeneralManager.DesactiveOnePoint();

        // Animation du bouton retour help
        iTween.MoveTo(HelpButton, iTween.Hash("time", 1f, "position", TargetHelpButton, "easeType", iTween.EaseType.linear));
        // animation retour Keynote
        iTween.MoveTo(KeyNoteManager, iTween.Hash("time", 1f, "position", TargetKeyNoteManager, "easeType", iTween.EaseType.linear));
        // Animation du monument sur la Map
        iTween.MoveTo(MyGeneralManager.PrefabMonumentInGame, iTween.Hash("time", 1.5f, "position", TargetMonumentIcon, "easeType", iTween.EaseType.linear));
        // The monument moves and rotates over 1.5 s, half a second longer than the help button,
        // keyboard and globe tweens.
        iTween.RotateTo(MyGeneralManager.PrefabMonumentInGame, iTween.Hash("time", 1.5f, "rotation", TargetMonumentIcon, "easeType", iTween.EaseType.linear));
        // Animation du globe
        iTween.ScaleTo(GOGlobe, iTween.Hash("time", 1f, "x", 0.25f, "y", 0.25f, "z", 0.25f, "easeType", iTween.EaseType.linear));
        iTween.MoveTo(GOGlobe, iTween.Hash("time", 1f, "position", GOGlobeFinalTarget, "easeType", iTween.EaseType.linear));
        // Activation du globe
        GlobeCollider.enabled = true;
        // The globe collider is enabled before the globe's iTween event plays, so the globe
        // accepts clicks while it animates.
        GlobeiTweenEvent.Play();

        
    }

    public void IndiceMapAnimBack()
    {
        // StartCoroutine runs the coroutine up to its first yield immediately, so frame 12 is set
        // before the panels below are hidden.
        StartCoroutine("CinematicIndiceMapAnimBack");
        HelpsPanel.SetActive(false);
        HelpButton.SetActive(false);

        // Marks that help has been consumed for the current level; CamRenderWait2 does not reset
        // it.
        MyGeneralManager.HelpUsed = true;
        CroixIndic.SetActive(false);
    }


    public IEnumerator CinematicIndiceMapAnimBack()
    {
        for (int i = 12; i >= 0; i--)
        {
            Ecran.material.mainTexture = TabNewTex5[i];
            yield return new WaitForSeconds(0.08f);
        }

        // Repeats the closing steps of CinematicPlay, reopening the hard page over 2 s. It does
        // not move the monument or touch Busy.
        PageHardInGame.SetActive(true);
        StartCoroutine("CamRenderWait3");
        yield return new WaitForEndOfFrame();
        Ecran.material.mainTexture = TabNewTex1[13];
        GamePanel.SetActive(true);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 100f, "onupdatetarget", gameObject, "onupdate", "PageHardUpdate", "time", 2f, "easeType", iTween.EaseType.linear));

    }


}
