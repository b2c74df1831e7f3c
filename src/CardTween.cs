using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the question card over after a right answer: a pause, then two half turns.
/// </summary>
public class CardTween : MonoBehaviour
{
	//Background the card is put in front of at mid turn
	public GameObject bg;
	//Pause before the turn (sec.)
	public float timeToPause = 1.0f;
	//Length of each half turn (sec.)
	public float timeToRotate = 0.5f;

	public void Rotate()
	{
		StartCoroutine(DoRotate());
	}

	IEnumerator DoRotate()
	{
		float scaleX = transform.localScale.x;

		yield return new WaitForSeconds(timeToPause);

		//First half : the card closes
		float elapsed = 0.0f;
		while (elapsed < timeToRotate)
		{
			yield return null;
			elapsed += Time.deltaTime;
			SetScaleX(scaleX * (1.0f - Progress(elapsed)));
		}
		SetScaleX(0.0f);

		//Middle : the card goes just in front of the background
		Vector3 pos = transform.localPosition;
		pos.z = bg.transform.localPosition.z - 1.0f;
		transform.localPosition = pos;

		//Second half : the card opens again
		elapsed = 0.0f;
		while (elapsed < timeToRotate)
		{
			yield return null;
			elapsed += Time.deltaTime;
			SetScaleX(scaleX * Progress(elapsed));
		}
		SetScaleX(scaleX);
	}

	//Part of a half turn done, from 0 to 1
	float Progress(float elapsed)
	{
		return Mathf.Clamp01(elapsed / timeToRotate);
	}

	void SetScaleX(float x)
	{
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}
}
