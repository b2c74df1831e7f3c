// Stand-in for NGUI's UIFont: only referenced as a value (labels and the game keep fonts), so it has no members.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
