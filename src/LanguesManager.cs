/*
 * Picks the language index from the device's system language (1 for French, 2 for Spanish, 0 for
 * anything else) and lets a value saved in PlayerPrefs override it. ChoseLange stores a new choice
 * under the same key so it survives restarts. OpenLanguePanel slides the three language buttons to
 * their targets and greys out and disables the button that opened them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguesManager : MonoBehaviour
{

    public int IndexLangue;
    public bool Open;
    public Transform InitPost, TargetFrPost, TargetEngPost, TargetSpPost;
    public GameObject FrButton, EngButton, SpButton;
    public GameObject langueBtn;
    void Awake()
    {
        Debug.Log(Application.systemLanguage);

        if (Application.systemLanguage == SystemLanguage.French)
        {
            IndexLangue = 1;
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {

                IndexLangue = 2;
            
        }

        else
        {
            IndexLangue = 0;
        }
        // The detected language only serves as the default: once ChoseLange has saved
        // "IndexLangue", that stored choice wins.
        IndexLangue = PlayerPrefs.GetInt("IndexLangue", IndexLangue);

    }

    public void OpenLanguePanel()
    {
       
        if (!Open)
        {
            iTween.MoveTo(FrButton, iTween.Hash("time", 0.5f, "position", TargetFrPost, "easeType", iTween.EaseType.linear));
            iTween.MoveTo(EngButton, iTween.Hash("time", 0.5f, "position", TargetEngPost, "easeType", iTween.EaseType.linear));
            iTween.MoveTo(SpButton, iTween.Hash("time", 0.5f, "position", TargetSpPost, "easeType", iTween.EaseType.linear));
            Open = true;

            langueBtn.GetComponent<Image>().color = Color.gray;
            langueBtn.GetComponent<Button>().enabled = false;
        }

        


    }

    public void ChoseLange(int Lang)
    {
        IndexLangue = Lang;

        PlayerPrefs.SetInt("IndexLangue", IndexLangue);
    }



    // Update is called once per frame
    void Update()
    {

    }
}
