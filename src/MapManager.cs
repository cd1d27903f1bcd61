using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the solved monuments on the map, each at the point of its city.
/// </summary>
public class MapManager : MonoBehaviour
{
    public GeneralManager MyGeneralManager;
    private List<GameObject> ImgBack = new List<GameObject>();

    public void StartMap()
    {
        for (int i = 0; i < MyGeneralManager.curantLevel; i++)
        {
            Monument MyMonument = MyGeneralManager.MyDataset.MonumentTab[i];
            MyMonument.MapPoint.SetActive(true);
            ImgBack.Add(Instantiate(MyMonument.Prefab, MyMonument.MapPoint.transform.position, Quaternion.identity));
        }
    }

    public void DestroyImgBack()
    {
        foreach (GameObject Img in ImgBack)
        {
            Destroy(Img);
        }
        ImgBack.Clear();
    }
}
