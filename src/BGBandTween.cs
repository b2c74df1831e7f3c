/*
 * Runs the band's slide-away sequence before a question. GoingUp shows the menu, and after
 * goingUpLevelBanDelay the TweenPosition plays backward. After questionDelay the question board
 * appears, then ActivatePad enables the menu's down button and has GameLoop activate the pad and
 * render the question. GoingUpWin instead reverses the tween linearly and destroys the object.
 * Steps are chained by method name through Invoke and callWhenFinished, so renaming a method
 * silently breaks the chain; shared flags live on GameManager.instance.
 */
using UnityEngine;

public class BGBandTween : MonoBehaviour {
    public GameObject questionBoard;
    public GameObject slideMenu;
    public GameLoop gl;
    public UILabel label;

    public SkipTween st;

    public float questionDelay = 0.5f;
    public float goingUpDelay = 1.5f;
    public float goingUpLevelBanDelay = 1.5f;

    void Start() {
        if (label != null) {
            label.text = "Partie " + GameManager.instance.level;
        }
        // Cleared here so that the first ActivateQuestion schedules ActivatePad.
        GameManager.instance.isPadActive = false;
    }

    public void GoingUp() {
        slideMenu.SetActive(true);
        GameManager.instance.end_question = false;
        Invoke("PlayReverse", goingUpLevelBanDelay);
    }

    void PlayReverse() {
        gameObject.GetComponent<TweenPosition>().callWhenFinished = "Disable";
        gameObject.GetComponent<TweenPosition>().Play(false);
        Invoke("ActivateQuestion", questionDelay);
    }

    void Disable() {
        // Sets the finish callback back to GoingUp for the tween's next run, then stops the tween
        // component.
        gameObject.GetComponent<TweenPosition>().callWhenFinished = "GoingUp";
        gameObject.GetComponent<TweenPosition>().enabled = false;
    }

    void ActivateQuestion() {
        questionBoard.SetActive(true);
        if (GameManager.instance.classLevel != GameManager.classEnum.CE2) {
            SoundManager.instance.PlaySounds();
        }
        // In LIGHT_SPEED mode the hourglass start and the pad activation share this 0.8 s delay.
        float delay = 0.8f;
        if (GameManager.instance.mode == GameLoop.modeEnum.LIGHT_SPEED) {
            gl.hourglass.GetComponent<Hourglass>().startDelay = delay;
            gl.hourglass.GetComponent<Hourglass>().PrepareToStart();
        }

        // Activate pad with delay
        if (!GameManager.instance.isPadActive) {
            Invoke("ActivatePad", delay);
        }
    }

    public void ActivatePad() {
        slideMenu.GetComponent<MenuButton>().buttonDown.gameObject.GetComponent<BoxCollider>().enabled = true;

        if (GameManager.instance.end_question) {
            GameManager.instance.end_question = false;
        }

        gl.ActivatePad();
        gl.RenderQuestion();
    }

    public void GoingUpWin() {
        Invoke("PlayReverseWin", goingUpDelay);
    }

    void PlayReverseWin() {
        // Zero delay and linear motion make the win exit start at once and move at constant speed;
        // when it ends, Delete clears the red-card flag and destroys this object.
        gameObject.GetComponent<TweenPosition>().delay = 0;
        gameObject.GetComponent<TweenPosition>().callWhenFinished = "Delete";
        gameObject.GetComponent<TweenPosition>().method = UITweener.Method.Linear;
        gameObject.GetComponent<TweenPosition>().Play(false);
    }

    void Delete() {
        if (gl != null) {
            gl.redCardAnim = false;
        }
        Destroy(gameObject);
    }

    void PlayScore() {
        GameObject.Find("Score").GetComponent<TweenNumericLabel>().duration = GameManager.instance.var.score_tween_duration;
        GameObject.Find("Score").GetComponent<TweenNumericLabel>().Play(true);
    }
}
