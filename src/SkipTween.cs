/*
 * Lets a click skip a question's intro animations, but only while neither the level nor the
 * current question has ended. tweeners[0] is the background band tween; it is rewound to its start
 * unless the band's slide menu is still playing. All other enabled tweeners jump to their end
 * state. Sounds are then stopped, the pad is activated unless the red card animation is pending,
 * and the question board is shown.
 */
using UnityEngine;

public class SkipTween : MonoBehaviour {

	public UITweener[] tweeners;
	public GameLoop gl;
	public GameObject BGBand;

	public void SkipAllTweens()
	{

			//We can't skip the BGBand ever because the animation conditions the activation of the red card and end question anims
		if(!BGBand.gameObject.GetComponent<BGBandTween>().slideMenu.GetComponent<MenuButton>().playing && tweeners[0].enabled == true)
		{
			// Forward is rewound by sampling at 0 and resetting. In any other direction the tween
			// is toggled first and then given "GoingUp" as its finish callback.
			if(tweeners[0].direction == AnimationOrTween.Direction.Forward)
			{
				tweeners[0].Sample(0.0f,true);
				tweeners[0].Reset();
			}
			else
			{
				tweeners[0].Toggle();
				tweeners[0].Sample(0.0f,true);
				
				tweeners[0].Reset();
				tweeners[0].callWhenFinished="GoingUp";
				
			}
			tweeners[0].gameObject.GetComponent<BGBandTween>().slideMenu.SetActive(true);
			tweeners[0].enabled=false;
			// In LIGHT_SPEED mode the hourglass's pending invokes are cancelled and its timer
			// restarted.
			if(GameManager.instance.mode == GameLoop.modeEnum.LIGHT_SPEED)
			{
				gl.hourglass.GetComponent<Hourglass>().CancelInvoke();
				gl.hourglass.GetComponent<Hourglass>().StartTimer();
			}
		}

		
		//And we skip all others animations because we need to complete one question to be able to open the next one
		for(int i=1; i<tweeners.Length; i++)
		{
			// Null or already disabled entries are skipped. Sample(1, true) puts each one in its
			// finished state before it is disabled.
			if(tweeners[i] != null && tweeners[i].enabled==true)
			{
				Debug.Log(tweeners[i].name);
				tweeners[i].Sample(1.0f,true);
				tweeners[i].enabled=false;
			}
		}
		
		SoundManager.instance.StopSounds();
		if(gl.redCardAnim == false)
			BGBand.gameObject.GetComponent<BGBandTween>().ActivatePad();

		//We activate the question board because the red card anim won't be shown and it's the GUI that allow the skip
		BGBand.gameObject.GetComponent<BGBandTween>().questionBoard.SetActive(true);
		
		
	}
	

	
	void clicked()
	{
		if(!GameManager.instance.level_finished && !GameManager.instance.end_question)
		{
			SkipAllTweens();
		}
	}

}
