using UnityEngine;

/// <summary>
/// Sits on a slot of the answer row: the letter the slot expects, and whether it is still empty.
/// </summary>
public class KeyNoteEvent : MonoBehaviour
{
    public string Letter;
    public bool free;
}
