// Stand-in for the MegaPageFlip page-turn deformer: only the turn value the game drives.
using UnityEngine;

public class MegaPageFlip : MonoBehaviour
{
    public float turn;
}
