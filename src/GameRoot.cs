/*
 * Adjusts the game screen layout to the device once at start. High-density screens get a larger
 * pad, a repositioned menu panel and new tween targets for the pad and answer board. A second
 * density test shifts the question board and game asset anchors, with offsets chosen by whether
 * either screen dimension is 1136 pixels, and raises bandStretch.
 */
using UnityEngine;

public class GameRoot : BaseRoot
{	
    public GameObject pad;
    public GameObject menuPanel;
    public GameObject answerBoard;
    public UIAnchor questionBoard;
    public UIAnchor GameAsset;
    public UIAnchor redCard;
    /// <summary>
    /// Default band stretch; Start raises it to 0.0009 on the screens that pass the second density
    /// test.
    /// </summary>
    public float bandStretch = 0.0007f;
    
    void Start()
    {
        Debug.Log(Screen.dpi);
        if (
            Screen.dpi >= 326 || // iPhone retina ou mieux
            Screen.dpi == 320 || // iPhone retina HD (6+)
            (Screen.dpi == 163 && Screen.width == 320 && Screen.height == 480) || // Windows Phone 8
            (Mathf.FloorToInt(Screen.dpi) == 321 ||  Mathf.FloorToInt(Screen.dpi) == 321)  // Android et autres
        ) {
            menuPanel.SetActive(true);
            // The panel is briefly activated so its transform and tween can be set, then hidden
            // again. The tween starts from the new position and keeps its target y, with x set to
            // 0.
            menuPanel.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            menuPanel.transform.localPosition = new Vector3(0, 91, 0);
            menuPanel.GetComponent<TweenPosition>().from = menuPanel.transform.localPosition;
            menuPanel.GetComponent<TweenPosition>().to = new Vector3(0, menuPanel.GetComponent<TweenPosition>().to.y, 0);
            menuPanel.SetActive(false);
            pad.transform.localScale = new Vector3(1.16f, 1.16f, 1.16f);
            pad.GetComponent<TweenPosition>().to = new Vector3(0, -550, 0);
            answerBoard.GetComponent<TweenPosition>().to = new Vector3(answerBoard.GetComponent<TweenPosition>().to.x, -140, 0);
        }
        // Same test as above minus the 320 by 480 case, so those screens keep the default anchors.
        if (
            Screen.dpi >= 326 || // iPhone retina ou mieux
            Screen.dpi == 320 || // iPhone retina HD (6+)
            (Mathf.FloorToInt(Screen.dpi) == 321 ||  Mathf.FloorToInt(Screen.dpi) == 321)  // Android et autres
        ) {
            questionBoard.relativeOffset.x = 0.38f;
            // These pad values override the first block's, so on a 1136 screen the pad ends at
            // scale 1.22 with tween target y -500 rather than 1.16 and -550.
            if(Screen.height == 1136 || Screen.width == 1136)
            {
                GameAsset.relativeOffset.x = -0.35f;
                pad.transform.localScale = new Vector3(1.22f, 1.22f, 1.22f);
                pad.GetComponent<TweenPosition>().to = new Vector3(0, -500, 0);
                questionBoard.relativeOffset.y = 0.07f;
                GameAsset.relativeOffset.y = 0.07f;
            }
            else
            {
                GameAsset.relativeOffset.x = -0.42f;
                questionBoard.relativeOffset.y = 0.04f;
                GameAsset.relativeOffset.y = 0.04f;
            }
            bandStretch = 0.0009f;
        }
    }
}
