/*
 * Waits ActivationDelay seconds, then sets the global flag that lets NumPad keys append to the
 * answer.
 */
using UnityEngine;
using System.Collections;

public class PadActivation : MonoBehaviour {
	
	//Delay before activating pad
	public float ActivationDelay = 2.5f;
	
	IEnumerator ActivatePad()
	{
		yield return new WaitForSeconds(ActivationDelay);
		GameManager.instance.isPadActive = true;
	}
}
