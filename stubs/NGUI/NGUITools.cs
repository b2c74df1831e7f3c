// Stand-in for NGUI's NGUITools: the one helper the game calls.
using UnityEngine;

static public class NGUITools
{
	static public void SetActive (GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
