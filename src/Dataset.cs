using UnityEngine;

/// <summary>
/// The monuments in level order. Names read "English-French-Spanish".
/// </summary>
public class Dataset : MonoBehaviour
{
    public Monument[] MonumentTab;
}

[System.Serializable]
public class Monument
{
    // Le point de la ville sur la carte
    public GameObject MapPoint;
    // Le monument à trouver
    public GameObject Prefab;
}
