// Stand-in for NGUI's UITable: only declared as a field type by the game, so it has no members.
using UnityEngine;

public class UITable : MonoBehaviour
{
}
