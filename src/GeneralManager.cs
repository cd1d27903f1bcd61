using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the progress: the current level, its clues and help, the row of letter slots and the
/// monument shown for that level.
/// </summary>
public class GeneralManager : MonoBehaviour
{
    public bool HelpActif;
    public bool HelpUsed;
    public int indexIndice;
    public int curantLevel;
    public GameObject PrefabMonumentInGame;
    public Dataset MyDataset;
    public LanguesManager MyLanguesManager;
    public KeyNoteManager MyKeyNoteManager;
    // Les cases du clavier, la ligne de réponse en prend autant que le mot a de lettres
    public GameObject[] Cases;
    public string[] FinishText = new string[3];
    public Text UITextFinish;

    void Start()
    {
        curantLevel = PlayerPrefs.GetInt("curantLevel");
        indexIndice = PlayerPrefs.GetInt("indexIndice");
        InitCases();
        InitNextImagePrefabLevel();
    }

    /// <summary>
    /// Fills the row with the answer of the current level: a space is shown and skipped, a letter
    /// waits behind "_".
    /// </summary>
    void InitCases()
    {
        string Answer = MyDataset.MonumentTab[curantLevel].Prefab.name.Split('-')[MyLanguesManager.IndexLangue].ToUpper();
        MyKeyNoteManager.EmptyCases = new GameObject[Answer.Length];
        for (int i = 0; i < Cases.Length; i++)
        {
            Cases[i].SetActive(i < Answer.Length);
            if (i < Answer.Length)
            {
                MyKeyNoteManager.EmptyCases[i] = Cases[i];
                bool Space = Answer[i] == ' ';
                Cases[i].GetComponentInChildren<KeyNoteEvent>().Letter = Answer[i].ToString();
                Cases[i].GetComponentInChildren<KeyNoteEvent>().free = !Space;
                Cases[i].GetComponentInChildren<Text>().text = Space ? " " : "_";
                Cases[i].GetComponent<Button>().enabled = !Space;
                Cases[i].GetComponent<Image>().color = i == 0 ? Color.gray : Color.clear;
            }
        }
        MyKeyNoteManager.indexEmptyCases = 0;
    }

    public void InitGeneralLevel()
    {
        // Un indice utilisé sur ce niveau compte pour l'écran de fin
        if (HelpUsed)
        {
            PlayerPrefs.SetInt("HelpCount", PlayerPrefs.GetInt("HelpCount") + 1);
            HelpUsed = false;
        }
        curantLevel++;
        PlayerPrefs.SetInt("curantLevel", curantLevel);
        InitCases();
    }

    public void InitNextImagePrefabLevel()
    {
        Destroy(PrefabMonumentInGame);
        PrefabMonumentInGame = Instantiate(MyDataset.MonumentTab[curantLevel].Prefab);
    }

    /// <summary>
    /// The first indexIndice slots show their letter as a clue.
    /// </summary>
    public void IndiceUpdate()
    {
        for (int i = 0; i < indexIndice; i++)
        {
            MyKeyNoteManager.EmptyCases[i].GetComponentInChildren<Text>().text = MyKeyNoteManager.EmptyCases[i].GetComponentInChildren<KeyNoteEvent>().Letter;
            MyKeyNoteManager.EmptyCases[i].GetComponentInChildren<KeyNoteEvent>().free = false;
        }
    }

    public void DesactiveAllPoint()
    {
        foreach (Monument MyMonument in MyDataset.MonumentTab)
        {
            MyMonument.MapPoint.SetActive(false);
        }
    }

    public void DesactiveOnePoint()
    {
        MyDataset.MonumentTab[curantLevel].MapPoint.SetActive(false);
    }
}
