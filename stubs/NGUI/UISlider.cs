// Stand-in for NGUI's UISlider: the game only keeps a reference to it to reach its object, so it has no members.
using UnityEngine;

public class UISlider : MonoBehaviour
{
}
