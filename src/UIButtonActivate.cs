/*
 * On click, activates or deactivates target as state says, doing nothing when target is unset.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour 
{
	public GameObject target;
	public bool state = true;

	void OnClick () 
	{
		if (target != null) 
			NGUITools.SetActive (target, state);
	}
}
