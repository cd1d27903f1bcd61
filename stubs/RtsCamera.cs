// Stand-in for the RTS camera controllers: the game only holds references to them.
using UnityEngine;

public class RtsCamera : MonoBehaviour { }

public class RtsCameraMouse : MonoBehaviour { }
