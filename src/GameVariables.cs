/*
 * Holds inspector-tuned animation timings and copies delay and duration into four UITweener
 * components when the scene starts. The chest, win, lose, no-more-essai and score values are
 * public settings that this file never reads.
 */
using UnityEngine;

public class GameVariables : MonoBehaviour {

	//Delay BEFORE showing next level band
	public float delay_level_band;
	//Level band tween
	public UITweener	tw_levelband;
	//Pad band tween
	public UITweener	tw_pad;
	//Answer card tween
	public UITweener	tw_answercard;
	//Card tween
	public UITweener	tw_card;

	public float delay_first_chest = 1.0f;
	public float duration_chest = 0.5f;
	public float delay_between_chest = 0.25f;

	public float duration_level_band = 0.9f;
	public float going_up_level_band = 0.5f;

	public float delay_pad = 2.0f;
	public float duration_pad = 0.75f;
	
	public float delay_answer_card = 2.0f;
	public float duration_answer_card = 1.0f;

	public float delay_card = 5.0f;
	public float duration_card = 0.25f;

	public float win_ban_delay = 2.0f;

	public float lose_popup_delay = 2.0f;

	public float duration_no_more_essai = 1.5f;
	public float going_up_no_more_essai = 0.5f;

	public float score_tween_duration = 1.0f;

	void Start () {
		//Set delay for object
		//Level Band
		tw_levelband.delay = delay_level_band;
		tw_levelband.duration = duration_level_band;

		//Pad
		tw_pad.delay = delay_pad;
		tw_pad.duration = duration_pad;

		//Answer Card
		tw_answercard.delay = delay_answer_card;
		tw_answercard.duration = duration_answer_card;

		//Card
		tw_card.delay = delay_card;
		tw_card.duration = duration_card;
	}
}
