using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Drives the answer row of letter slots: typing fills the current slot and moves focus to the next
/// enabled one, erasing clears it and steps back, and every keystroke rechecks the whole word.
/// </summary>
public class KeyNoteManager : MonoBehaviour
{
    // Les tableaux contenant les touches alphabet clavier et les textes
    public Image[] KeyCase;
    public Sprite[] SpriteCase;
    public Image[] KeyBtn;
    public Sprite[] SpriteBtn;
    // Index afin de savoir quelle case du clavier doit accueillir une prochaine lettre
    public int indexEmptyCases;
    // Tableau gérant l'affichage des textes vides du clavier état normal
    public GameObject[] EmptyCases;
    private Color AlphaColor;
    public delegate void EraseAction(string EraseLetter);
    public static event EraseAction OnErase;
    public NewAnimationManager MyAnimationManager;
    public GeneralManager MyGeneralManager;

    public void Start()
    {
        // Only alpha is set, so AlphaColor stays fully transparent; it hides the highlight on
        // slots that are not focused.
        AlphaColor.a = 0;
    }


    /// <summary>
    /// When the last slot is reached, the letter is written but the index stays put, so further
    /// presses overwrite that same last slot.
    /// </summary>
    public void Push(string Letter)
    {
        //on affecte au premier texte vide la lettre enregistrée par le push de la touche
        EmptyCases[indexEmptyCases].GetComponentInChildren<Text>().text = Letter;

        //On signale que le texte actuel n'est plus vide
        EmptyCases[indexEmptyCases].GetComponentInChildren<KeyNoteEvent>().free = false;

        //Si l'index ne depasse pas le nombre total d'éléments du tableau on change de texture pour la prochaine case vide
        if (indexEmptyCases < EmptyCases.Length - 1)
        {
            EmptyCases[indexEmptyCases].GetComponent<Image>().color = AlphaColor;
            int Current = indexEmptyCases;
            indexEmptyCases++;

            // Slots whose Button is disabled are skipped. If no enabled slot follows, the focus
            // stays on the slot just written.
            while (indexEmptyCases < EmptyCases.Length && !EmptyCases[indexEmptyCases].GetComponent<Button>().enabled)
            {
                indexEmptyCases++;
            }
            if (indexEmptyCases == EmptyCases.Length)
            {indexEmptyCases = Current;}

            EmptyCases[indexEmptyCases].GetComponent<Image>().color = Color.gray;
        }
        // Refreshes the clue display after every letter while help is active.
        if(MyGeneralManager.HelpActif)
        {MyGeneralManager.IndiceUpdate();}
        // Every push rechecks the word, so success fires on the keystroke that completes it.
        Enter();
    }
    public void Enter()
    {
        // The word counts as found only if every slot's text equals its expected Letter, disabled
        // slots included.
        bool CheckSuccess = true;
        for (int i = 0; i < EmptyCases.Length; i++)
        {
            if (EmptyCases[i].GetComponentInChildren<Text>().text != EmptyCases[i].GetComponentInChildren<KeyNoteEvent>().Letter)
            {
                CheckSuccess = false;
            }
        }


        Debug.Log(CheckSuccess);

        if(CheckSuccess)
        {MyAnimationManager.SuccessAnim();}

    }
    /// <summary>
    /// Clears the focused slot and then moves focus back. The OnErase listeners receive the letter
    /// before it is replaced by "_".
    /// </summary>
    public void Erase()
    {
        // Event gérant l'erase automatique de la case devenue désormais vide
        if (OnErase != null)
        OnErase(EmptyCases[indexEmptyCases].GetComponentInChildren<Text>().text);


        // on affecte à la case courante un _
        EmptyCases[indexEmptyCases].GetComponentInChildren<Text>().text = "_";


        // on signale que la case n'est plus utilisée
        EmptyCases[indexEmptyCases].GetComponentInChildren<KeyNoteEvent>().free = true;

        // On remonte d'une case d'index tant que l'index du tableau est supérieur à zéro
        if (indexEmptyCases > 0)
        {
            // on change la texture de la case courante
            EmptyCases[indexEmptyCases].GetComponent<Image>().color = AlphaColor;
            int Current = indexEmptyCases;
            indexEmptyCases--;

            // Walks back over disabled slots. If no enabled slot comes before, the focus stays on
            // the slot just cleared.
            while (indexEmptyCases >= 0 && !EmptyCases[indexEmptyCases].GetComponent<Button>().enabled)
            {
                indexEmptyCases--;
            }
            if (indexEmptyCases < 0)
            {indexEmptyCases = Current;}
            // on change la texture de la nouvelle case courante
            EmptyCases[indexEmptyCases].GetComponent<Image>().color = Color.gray;
        }

        if(MyGeneralManager.HelpActif)
        {MyGeneralManager.IndiceUpdate();}
    }

    /// <summary>
    /// Moves the grey highlight to the tapped slot without changing any letters.
    /// </summary>
    public void Focus(int Index)
    {
        EmptyCases[indexEmptyCases].GetComponent<Image>().color = AlphaColor;
        indexEmptyCases = Index;
        EmptyCases[indexEmptyCases].GetComponent<Image>().color = Color.gray;
    }



    /// <summary>
    /// Index selects one skin shared by all keys: SpriteCase and SpriteBtn must both contain that
    /// index.
    /// </summary>
    public void ChangeKeyColor(int Index)
    {
       for (int i = 0; i < KeyCase.Length;i++)
            {
                KeyCase[i].sprite = SpriteCase[Index];
            }

        for (int i = 0; i < KeyBtn.Length; i++)
            {
                KeyBtn[i].sprite = SpriteBtn[Index];
            }
    }
}
