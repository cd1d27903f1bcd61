using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Builds the scene with these saved prefs and runs its first frame, as the example does.
    private static Scene Start(params (string Key, int Value)[] Prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var Pref in Prefs)
        {
            PlayerPrefs.SetInt(Pref.Key, Pref.Value);
        }
        Scene MyScene = Scene.Build();
        Player.Frame(0.02f);
        return MyScene;
    }

    private static string Row(Scene MyScene)
    {
        return string.Concat(MyScene.KeyNoteManager.EmptyCases.Select(c => c.GetComponentInChildren<Text>().text));
    }

    [Fact]
    public void StartsOnTheSavedLevelWithAnEmptyRow()
    {
        Scene MyScene = Start(("curantLevel", 2));
        GameObject[] Cases = MyScene.KeyNoteManager.EmptyCases;

        Assert.Equal("Big Ben-Big Ben-Big Ben(Clone)", MyScene.GeneralManager.PrefabMonumentInGame.name);
        Assert.Equal("BIG BEN", string.Concat(Cases.Select(c => c.GetComponentInChildren<KeyNoteEvent>().Letter)));
        Assert.Equal("___ ___", Row(MyScene));
        Assert.False(Cases[3].GetComponent<Button>().enabled);
        Assert.True(Cases[4].GetComponent<Button>().enabled);
        Assert.Equal(Color.gray, Cases[0].GetComponent<Image>().color);
        Assert.Equal(0, MyScene.KeyNoteManager.indexEmptyCases);
    }
}
