// Stand-in for NGUI's UIImageButton: the game only keeps references to it to reach its object, so it has no members.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
