/*
 * Runs one quiz level of ten questions, from loading the question package to saving the score and
 * showing the end-of-level band or popup. Start takes the package for the current level and builds
 * the attempt display: a row of chests in CALCULATING_ACE or one hourglass in LIGHT_SPEED.
 * SubmitAnswer checks the typed answer. Its animations then call back into this class, either by
 * name through a tween's callWhenFinished (CloseChest, ActivatePad, DestroyRedCard) or through
 * Invoke (GoToNextQuestion). GameManager.instance.isPadActive is the shared gate for input: each
 * answer closes it, and a callback must reopen it. The fields tries, index and points carry the
 * state of the level between these calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLoop : MonoBehaviour {
  /// <summary>
  /// One checkbox per question, read by position through index: it is checked on a correct answer,
  /// and its child sliced sprite is tinted red when the question is lost.
  /// </summary>
  public UICheckbox[] goldCoin;
  /// <summary>
  /// Highlights indexed by question like goldCoin; the current one is hidden when its question
  /// ends, and GoToNextQuestion shows and tweens the next one.
  /// </summary>
  public GameObject[] glows;

  /// <summary>
  /// Chest prefabs cloned by InitModeCalculatingAce: copper for EASY, silver for MEDIUM, gold for
  /// HARD.
  /// </summary>
  public GameObject copper_chest;
  public GameObject silver_chest;
  public GameObject gold_chest;

  /// <summary>
  /// Hourglass prefabs cloned by InitModeLightSpeed, chosen by difficulty in the same order as the
  /// chests.
  /// </summary>
  public GameObject bronze_hourglass;
  public GameObject silver_hourglass;
  public GameObject gold_hourglass;

  /// <summary>
  /// Prefab cloned once for every wrong answer; its child label shows the rejected answer.
  /// </summary>
  public GameObject red_card;
  public GameObject green_card;

  public GameObject winBand;
  /// <summary>
  /// Band that drops in when the last chest closes in CALCULATING_ACE; timesUpBand is the same kind
  /// of band spawned by TimesUp. Each shows the expected answer in its second child label.
  /// </summary>
  public GameObject loseBand;
  public GameObject timesUpBand;

  public GameObject popUpLose;

  public GameObject nextLevelBand;

  public GameObject bg;
  public GameObject cadre;
  /// <summary>
  /// card is flipped by its CardTween on a correct answer, and cadre, which holds the rendered
  /// question, is hidden during that flip.
  /// </summary>
  public GameObject card;
  /// <summary>
  /// Parent of the LIGHT_SPEED red cards, so their slot positions are measured from this anchor.
  /// </summary>
  public GameObject redcardAnchor;

  public UILabel answerLabel;

  /// <summary>
  /// Banner tween played before every question by PlayBanner, and once more at the end of the level
  /// with its callback cleared.
  /// </summary>
  public TweenPosition banner;

  public QuestionBoard questionBoard;

  public difficultyEnum difficulty;

  public modeEnum mode;

  public UIPanel parentPanel;
  public UIPanel slideMenu;

  public UIPanel questionAsset;
  public UIImageButton validateButton;

  /// <summary>
  /// Count of correct answers in this level, compared with required_points after the tenth
  /// question.
  /// </summary>
  public int points;

  public UIImageButton sound_button;

  /// <summary>
  /// Final scale of LIGHT_SPEED red cards; the slot spacing is also worked out from it.
  /// </summary>
  public float redCardScale = 0.45f;
  /// <summary>
  /// Set while a red card is animating, and cleared by CloseChest only when attempts remain.
  /// </summary>
  public bool redCardAnim = false;

  /// <summary>
  /// Zero-based position of the current question; it indexes goldCoin and glows and reaches 10 when
  /// the level ends.
  /// </summary>
  int index;

  /// <summary>
  /// Attempts left for the current question. In CALCULATING_ACE, chests.Length - tries is the chest
  /// the next wrong answer closes, so chests close from left to right. LIGHT_SPEED always keeps 1.
  /// </summary>
  int tries = 3;
  /// <summary>
  /// Number of LIGHT_SPEED red cards on screen for this question. It stops at 3, and later misses
  /// scroll the row instead.
  /// </summary>
  int nb_redCards;

  /// <summary>
  /// One sprite per attempt, left to right; set only in CALCULATING_ACE.
  /// </summary>
  UISprite[] chests;
  /// <summary>
  /// Red cards spawned for the current question, destroyed together in GoToNextQuestion.
  /// </summary>
  GameObject[] redCards;

  /// <summary>
  /// Slider of the spawned hourglass; it is also the handle used to reach its Hourglass component.
  /// </summary>
  public UISlider hourglass;

  QuestionBuilder question;

  /// <summary>
  /// Oldest LIGHT_SPEED card while it shrinks away, kept here so DestroyRedCard can remove it when
  /// its tween finishes.
  /// </summary>
  GameObject toDestroy;

  void Start() {
    // level is 1-based, so level 1 reads packages[0].
    GameManager.instance.questions = GameManager.instance.questions_packages.packages[(GameManager.instance.level - 1)];
    GameManager.instance.var = gameObject.GetComponent<GameVariables>();

    GameManager.instance.level_finished = false;

    mode = GameManager.instance.mode;
    difficulty = GameManager.instance.difficulty;

    // The package has to generate its questions before the first NextQuestion call.
    GameManager.instance.questions.GenerateQuestions();

    question = GameManager.instance.questions.NextQuestion();

    questionBoard.label.text = question.ToString();

    SoundManager.instance.StopSounds();
    SoundManager.instance.samples.Clear();
    // Replaces the sound queue with a copy of the question's clips, so clearing the queue later
    // leaves question.sounds intact. The clips are played by ReadQuestion.
    SoundManager.instance.samples = new List<AudioClip>(question.sounds);

    // Classes at level CE2 get no sound button.
    if (GameManager.instance.classLevel == GameManager.classEnum.CE2) {
      sound_button.gameObject.SetActive(false);
    }

    GameManager.instance.level_succed = false;

    // Any mode other than CALCULATING_ACE falls through to the hourglass setup.
    if (mode == modeEnum.CALCULATING_ACE) {
      InitModeCalculatingAce(difficulty);
    }else{
      InitModeLightSpeed(difficulty);
    }

    // The analytics event carries the 1-based question number, so it is 1 here.
    FlurryWrapper.LogEvent(GameManager.instance.mode, GameManager.instance.classLevel, difficulty, GameManager.instance.level, index+1);
  }

  public enum difficultyEnum {
    EASY,
    MEDIUM,
    HARD
 }

 public enum modeEnum {
   CALCULATING_ACE,
   LIGHT_SPEED
}

 /// <summary>
 /// Spawns one chest per attempt under questionAsset and sets tries to match: 3 copper chests for
 /// EASY, 2 silver for MEDIUM, 1 gold for HARD. Each chest grows in with its own TweenScale,
 /// registered in the background's SkipTween so that tween can be skipped with the others.
 /// </summary>
 public void InitModeCalculatingAce(difficultyEnum dif) {
   switch (dif) {
     case difficultyEnum.EASY :
       tries = 3;
       chests = new UISprite[3];
       redCards = new GameObject[3];
       GameObject tmp = Instantiate(copper_chest) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(160.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(1.0f, 1.0f, 1.0f);
       // The target scale is the sprite's inner pixel size, so the chest grows from 1 to its
       // natural size.
       tmp.GetComponent<TweenScale>().to = new Vector3(tmp.GetComponent<UISprite>().GetAtlasSprite().inner.width, tmp.GetComponent<UISprite>().GetAtlasSprite().inner.height, 1.0f);
       chests[0] = tmp.GetComponent<UISprite>();
       // SkipTween slots 5 to 7 take the chests in order; MEDIUM fills 5 and 6, and HARD only 5.
       bg.GetComponent<SkipTween>().tweeners[5] = tmp.GetComponent<TweenScale>();

       tmp = Instantiate(copper_chest) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(490.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.AddComponent<TweenScale>();
       // Chests appear one after another: delays are first, first + between, and first + 2 ×
       // between.
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest + GameManager.instance.var.delay_between_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.GetComponent<TweenScale>().to = new Vector3(tmp.GetComponent<UISprite>().GetAtlasSprite().inner.width, tmp.GetComponent<UISprite>().GetAtlasSprite().inner.height, 1.0f);
       chests[1] = tmp.GetComponent<UISprite>();
       bg.GetComponent<SkipTween>().tweeners[6] = tmp.GetComponent<TweenScale>();

       tmp = Instantiate(copper_chest) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(820.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest + GameManager.instance.var.delay_between_chest * 2;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.GetComponent<TweenScale>().to = new Vector3(tmp.GetComponent<UISprite>().GetAtlasSprite().inner.width, tmp.GetComponent<UISprite>().GetAtlasSprite().inner.height, 1.0f);
       chests[2] = tmp.GetComponent<UISprite>();
       bg.GetComponent<SkipTween>().tweeners[7] = tmp.GetComponent<TweenScale>();
       break;

     case difficultyEnum.MEDIUM :
       tries = 2;
       chests = new UISprite[2];
       redCards = new GameObject[2];
       tmp = Instantiate(silver_chest) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       // Two chests sit 330 units apart, centred on the 490 used by the middle EASY chest and the
       // single HARD chest.
       tmp.transform.localPosition = new Vector3(330.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.GetComponent<TweenScale>().to = new Vector3(tmp.GetComponent<UISprite>().GetAtlasSprite().inner.width, tmp.GetComponent<UISprite>().GetAtlasSprite().inner.height, 1.0f);
       chests[0] = tmp.GetComponent<UISprite>();
       bg.GetComponent<SkipTween>().tweeners[5] = tmp.GetComponent<TweenScale>();

       tmp = Instantiate(silver_chest) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(660.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest + GameManager.instance.var.delay_between_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.GetComponent<TweenScale>().to = new Vector3(tmp.GetComponent<UISprite>().GetAtlasSprite().inner.width, tmp.GetComponent<UISprite>().GetAtlasSprite().inner.height, 1.0f);
       chests[1] = tmp.GetComponent<UISprite>();
       bg.GetComponent<SkipTween>().tweeners[6] = tmp.GetComponent<TweenScale>();
       break;

     case difficultyEnum.HARD :
       tries = 1;
       chests = new UISprite[1];
       redCards = new GameObject[1];
       tmp = Instantiate(gold_chest) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(490.0f, 115.0f, 0.0f);
       // The single gold chest tweens to 1.5 times its pixel size, and CloseChest and
       // GoToNextQuestion reapply that enlargement each time the sprite changes.
       tmp.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(1.0f, 1.0f, 1.0f);
       tmp.GetComponent<TweenScale>().to = new Vector3(tmp.GetComponent<UISprite>().GetAtlasSprite().inner.width * 1.5f, tmp.GetComponent<UISprite>().GetAtlasSprite().inner.height * 1.5f, 1.0f);
       chests[0] = tmp.GetComponent<UISprite>();
       bg.GetComponent<SkipTween>().tweeners[5] = tmp.GetComponent<TweenScale>();
       break;

     default :
       break;
   }
 }

 /// <summary>
 /// Spawns the hourglass for the difficulty and gives one attempt per check, since wrong answers
 /// here only add red cards and reopen the pad. redCards always holds three slots for the scrolling
 /// row. chests is never set in this mode.
 /// </summary>
 public void InitModeLightSpeed(difficultyEnum dif) {
   switch (dif) {
     case difficultyEnum.EASY :
       tries = 1;
       redCards = new GameObject[3];
       GameObject tmp = Instantiate(bronze_hourglass) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(490.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
       // Points the hourglass back at this game object.
       tmp.GetComponent<Hourglass>().gl = gameObject;
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       // The hourglass grows from almost nothing (0.01) to full scale, unlike the chests, which
       // grow from scale 1 to their pixel size.
       tmp.GetComponent<TweenScale>().from = new Vector3(0.01f, 0.01f, 0.01f);
       tmp.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f, 1.0f);
       // The slider is kept so the Hourglass component can be reached later to stop, reset and
       // read the timer.
       hourglass = tmp.GetComponent<UISlider>();
       bg.GetComponent<SkipTween>().tweeners[5] = tmp.GetComponent<TweenScale>();
       break;

     case difficultyEnum.MEDIUM :
       tries = 1;
       redCards = new GameObject[3];
       tmp = Instantiate(silver_hourglass) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(490.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
       tmp.GetComponent<Hourglass>().gl = gameObject;
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(0.01f, 0.01f, 0.01f);
       tmp.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f, 1.0f);
       hourglass = tmp.GetComponent<UISlider>();
       bg.GetComponent<SkipTween>().tweeners[5] = tmp.GetComponent<TweenScale>();
       break;

     case difficultyEnum.HARD :
       tries = 1;
       redCards = new GameObject[3];
       tmp = Instantiate(gold_hourglass) as GameObject;
       tmp.transform.parent = questionAsset.transform;
       tmp.transform.localPosition = new Vector3(490.0f, 115.0f, 0.0f);
       tmp.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
       tmp.GetComponent<Hourglass>().gl = gameObject;
       tmp.AddComponent<TweenScale>();
       tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.delay_first_chest;
       tmp.GetComponent<TweenScale>().duration = GameManager.instance.var.duration_chest;
       tmp.GetComponent<TweenScale>().from = new Vector3(0.01f, 0.01f, 0.01f);
       tmp.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f, 1.0f);
       hourglass = tmp.GetComponent<UISlider>();
       bg.GetComponent<SkipTween>().tweeners[5] = tmp.GetComponent<TweenScale>();
       break;

     default :
       break;
   }
 }

  //Proper submission of the answer
  void SubmitAnswer() {
    // The answer is normalised before comparing. Spaces are removed and leading zeros trimmed, so
    // " 0 07" becomes "7", and "000" becomes "0".
    string userAnswer = answerLabel.text;

    while(userAnswer.IndexOf(' ') != -1) { userAnswer = userAnswer.Remove(userAnswer.IndexOf(' '), 1); }

    // Only a non-empty string is trimmed, so an empty answer stays empty and is later ignored by
    // both branches.
    if (userAnswer != string.Empty) {
      userAnswer = userAnswer.TrimStart('0');
      if (userAnswer == string.Empty) {
        userAnswer = "0";
      }
    }

    // The label shows a decimal comma. userAnswer keeps any '.', and that is the string compared
    // with the answer.
    answerLabel.text = userAnswer.Replace('.', ',');

    // Four-character answers get a space after the first character for display, so "1250" shows as
    // "1 250".
    if(answerLabel != null && answerLabel.text.Length == 4)
      answerLabel.text = answerLabel.text.Insert(1, " ");


    // The slide menu is raised when there is an answer to show.
    if (slideMenu.GetComponent<MenuButton>().down && (answerLabel.text != string.Empty)) {
      slideMenu.GetComponent<MenuButton>().SlideMenuUp();
    }

    // Correct only while the pad is active, so answers typed during an animation are ignored.
    if (userAnswer == question.answer.ToString() && GameManager.instance.isPadActive) {
      SoundManager.instance.StopSounds();
      SoundManager.instance.samples.Clear();

      if (SoundManager.instance.good_answer_sound != null)
        SoundManager.instance.samples.Add(SoundManager.instance.good_answer_sound);
      SoundManager.instance.PlaySounds();

      // The hourglass exists only in LIGHT_SPEED, so the timer is stopped only in that mode.
      if (mode == modeEnum.LIGHT_SPEED)
        hourglass.GetComponent<Hourglass>().StopTimer();

      goldCoin[index].isChecked = true;
      glows[index].SetActive(false);
      // The pad stays closed until the next question, and PlayBanner keeps it closed too.
      GameManager.instance.isPadActive = false;
      points++;
      CardTween tween = card.GetComponent<CardTween>();
      tween.bg = bg;
      tween.Rotate();
      cadre.SetActive(false);
      // The next question is loaded after the card has paused and rotated twice: timeToPause + 2 ×
      // timeToRotate.
      Invoke("GoToNextQuestion", tween.timeToPause + tween.timeToRotate * 2);
      GameManager.instance.end_question = true;
      slideMenu.GetComponent<MenuButton>().canBeDown = false;
    }else if ((userAnswer != string.Empty) && GameManager.instance.isPadActive) {
      GameManager.instance.isPadActive = false;

      SoundManager.instance.StopSounds();
      SoundManager.instance.samples.Clear();

      if (SoundManager.instance.bad_answer_sound != null)
        SoundManager.instance.samples.Add(SoundManager.instance.bad_answer_sound);
      SoundManager.instance.PlaySounds();

      // More than one attempt left happens only in CALCULATING_ACE on EASY or MEDIUM. The card
      // flies to the chest being lost, and its callback CloseChest spends the attempt.
      if (tries > 1) {
        GameObject tmp = Instantiate(red_card) as GameObject;
        // Setting the position under parentPanel and then reparenting keeps the world position.
        // The localPosition read next is therefore in questionAsset's space and becomes the
        // tween's starting point.
        tmp.transform.parent = parentPanel.transform;
        tmp.transform.localPosition = new Vector3(0.0f, 0.0f, -420.0f);
        tmp.transform.parent = questionAsset.transform;
        tmp.GetComponent<RedCardTween>().fromPosition = tmp.transform.localPosition;
        tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        tmp.GetComponent<RedCardTween>().callWhenFinished = "CloseChest";
        // Target is the lid of chest chests.Length - tries: on EASY, the first miss (tries 3) aims
        // at chest 0 and the second (tries 2) at chest 1.
        tmp.GetComponent<RedCardTween>().toPosition = new Vector3(chests[chests.Length - tries].transform.localPosition.x + 92.5f, chests[chests.Length - tries].transform.localPosition.y + 114.0f, -360.0f);
        tmp.GetComponent<RedCardTween>().eventReceiver = gameObject;
        tmp.GetComponentInChildren<UILabel>().text = answerLabel.text;
        redCards[redCards.Length - tries] = tmp;
        redCardAnim = true;
      }else{
        // Last attempt in CALCULATING_ACE: the question is lost. The coin turns red, a card still
        // closes the last chest, and a lose band reveals the expected answer.
        if (GameManager.instance.mode == modeEnum.CALCULATING_ACE && tries == 1) {
          goldCoin[index].gameObject.GetComponentInChildren<UISlicedSprite>().color = Color.red;
          glows[index].SetActive(false);
          GameObject tmp = Instantiate(red_card) as GameObject;
          tmp.transform.parent = parentPanel.transform;
          tmp.transform.localPosition = new Vector3(0.0f, 0.0f, -420.0f);
          tmp.transform.parent = questionAsset.transform;
          tmp.GetComponent<RedCardTween>().fromPosition = tmp.transform.localPosition;
          tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
          tmp.GetComponent<RedCardTween>().callWhenFinished = "CloseChest";
          tmp.GetComponent<RedCardTween>().toPosition = new Vector3(chests[chests.Length - tries].transform.localPosition.x + 92.5f, chests[chests.Length - tries].transform.localPosition.y + 114.0f, -360.0f);
          tmp.GetComponent<RedCardTween>().eventReceiver = gameObject;
          tmp.GetComponentInChildren<UILabel>().text = answerLabel.text;
          redCards[redCards.Length - tries] = tmp;

          tmp = Instantiate(loseBand) as GameObject;
          tmp.transform.parent = parentPanel.transform;
          tmp.transform.localPosition = new Vector3(0.0f, 1100.0f, -780.0f);
          tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
          tmp.GetComponent<UIStretch>().relativeSize.y = gameObject.GetComponent<GameRoot>().bandStretch;
          tmp.GetComponentsInChildren<UILabel>()[1].text = question.answer.ToString();
          // The band waits until the red card has landed: its delay is the card tween's delay plus
          // its duration.
          tmp.GetComponent<TweenPosition>().delay = redCards[redCards.Length - tries].GetComponent<RedCardTween>().delay + redCards[redCards.Length - tries].GetComponent<RedCardTween>().duration;
          tmp.GetComponent<TweenPosition>().duration = GameManager.instance.var.duration_no_more_essai;
          tmp.GetComponent<BGBandTween>().goingUpDelay = GameManager.instance.var.going_up_no_more_essai;
          tmp.GetComponent<BGBandTween>().gl = this;
          GameManager.instance.end_question = true;
          slideMenu.GetComponent<MenuButton>().canBeDown = false;
          redCardAnim = true;
          // The next question loads once the band has come down and gone back up: delay + 2 ×
          // duration + goingUpDelay. CloseChest still runs from the card and drops tries to 0
          // without reopening the pad.
          Invoke("GoToNextQuestion", tmp.GetComponent<TweenPosition>().delay + tmp.GetComponent<TweenPosition>().duration * 2 + tmp.GetComponent<BGBandTween>().goingUpDelay);
        }else if (GameManager.instance.mode == modeEnum.LIGHT_SPEED) {
            GameObject tmp = Instantiate(red_card) as GameObject;
            tmp.transform.parent = parentPanel.transform;
            tmp.transform.localPosition = new Vector3(0.0f, 0.0f, -420.0f);
            tmp.transform.parent = redcardAnchor.transform;
            tmp.GetComponent<RedCardTween>().fromPosition = tmp.transform.localPosition;
            tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            tmp.GetComponent<RedCardTween>().toScale = new Vector3(redCardScale, redCardScale, redCardScale);
            // Slots are x = 0, s and 2s, where s = child sprite scale × redCardScale + 20; a
            // sprite scale of 200 with 0.45 gives 0, 110 and 220.
            switch (nb_redCards){
              case 0 :
                tmp.GetComponent<RedCardTween>().toPosition = new Vector3(0.0f, 0.0f, -360.0f);
                tmp.GetComponent<RedCardTween>().eventReceiver = gameObject;

                // The pad reopens after the card lands only if more than one unit of time is left;
                // otherwise it stays closed.
                if (hourglass.GetComponent<Hourglass>().leftTime > 1)
                    tmp.GetComponent<RedCardTween>().callWhenFinished = "ActivatePad";

                tmp.GetComponentInChildren<UILabel>().text = answerLabel.text;
                redCards[0] = tmp;
                nb_redCards++;
                break;
              case 1 :
                tmp.GetComponent<RedCardTween>().toPosition = new Vector3((tmp.GetComponentInChildren<UISprite>().transform.localScale.x * redCardScale) + 20.0f, 0.0f, -420.0f);
                tmp.GetComponent<RedCardTween>().eventReceiver = gameObject;

                if (hourglass.GetComponent<Hourglass>().leftTime > 1)
                    tmp.GetComponent<RedCardTween>().callWhenFinished = "ActivatePad";

                tmp.GetComponentInChildren<UILabel>().text = answerLabel.text;
                redCards[1] = tmp;
                nb_redCards++;
                break;
              case 2 :
                tmp.GetComponent<RedCardTween>().toPosition = new Vector3((tmp.GetComponentInChildren<UISprite>().transform.localScale.x * redCardScale + 20.0f) * 2.0f, 0.0f, -420.0f);
                tmp.GetComponent<RedCardTween>().eventReceiver = gameObject;

                if (hourglass.GetComponent<Hourglass>().leftTime > 1)
                    tmp.GetComponent<RedCardTween>().callWhenFinished = "ActivatePad";

                tmp.GetComponentInChildren<UILabel>().text = answerLabel.text;
                redCards[2] = tmp;
                nb_redCards++;
                break;
              // A fourth or later miss scrolls the row. The oldest card shrinks away and is
              // destroyed, the other two slide one slot left, and the new card takes slot 2.
              // nb_redCards stays at 3, so every later miss scrolls again.
              case 3 :
                toDestroy = redCards[0];
                toDestroy.GetComponent<RedCardTween>().fromPosition = new Vector3(0.0f, 0.0f, -420.0f);
                toDestroy.GetComponent<RedCardTween>().toPosition = new Vector3(0.0f, 0.0f, -420.0f);
                toDestroy.GetComponent<RedCardTween>().fromScale = new Vector3(redCardScale, redCardScale, redCardScale);
                toDestroy.GetComponent<RedCardTween>().toScale = new Vector3(0.01f, 0.01f, 0.01f);
                toDestroy.GetComponent<RedCardTween>().delay = 1.0f;
                toDestroy.GetComponent<RedCardTween>().duration = 0.5f;
                toDestroy.GetComponent<RedCardTween>().eventReceiver = gameObject;
                toDestroy.GetComponent<RedCardTween>().callWhenFinished = "DestroyRedCard";
                toDestroy.GetComponent<RedCardTween>().enabled = true;
                // Reset before Play(true) restarts each reused tween from its new from values.
                toDestroy.GetComponent<RedCardTween>().Reset();
                toDestroy.GetComponent<RedCardTween>().Play(true);
                redCards[0] = redCards[1];
                redCards[1] = redCards[2];
                redCards[0].GetComponent<RedCardTween>().fromPosition = new Vector3((tmp.GetComponentInChildren<UISprite>().transform.localScale.x * redCardScale + 20.0f), 0.0f, -420.0f);
                redCards[0].GetComponent<RedCardTween>().toPosition = new Vector3(0.0f, 0.0f, -420.0f);
                redCards[0].GetComponent<RedCardTween>().fromScale = new Vector3(redCardScale, redCardScale, redCardScale);
                redCards[0].GetComponent<RedCardTween>().toScale = new Vector3(redCardScale, redCardScale, redCardScale);
                redCards[0].GetComponent<RedCardTween>().delay = 1.0f;
                redCards[0].GetComponent<RedCardTween>().duration = 0.5f;
                // The sliding cards get no callback, so only the new card can reopen the pad.
                redCards[0].GetComponent<RedCardTween>().callWhenFinished = string.Empty;
                redCards[0].GetComponent<RedCardTween>().enabled = true;
                redCards[0].GetComponent<RedCardTween>().Reset();
                redCards[0].GetComponent<RedCardTween>().Play(true);
                redCards[1].GetComponent<RedCardTween>().fromPosition = new Vector3((tmp.GetComponentInChildren<UISprite>().transform.localScale.x * redCardScale + 20.0f) * 2.0f, 0.0f, -420.0f);
                redCards[1].GetComponent<RedCardTween>().toPosition = new Vector3((tmp.GetComponentInChildren<UISprite>().transform.localScale.x * redCardScale + 20.0f), 0.0f, -420.0f);
                redCards[1].GetComponent<RedCardTween>().fromScale = new Vector3(redCardScale, redCardScale, redCardScale);
                redCards[1].GetComponent<RedCardTween>().toScale = new Vector3(redCardScale, redCardScale, redCardScale);
                redCards[1].GetComponent<RedCardTween>().delay = 1.0f;
                redCards[1].GetComponent<RedCardTween>().duration = 0.5f;
                redCards[1].GetComponent<RedCardTween>().callWhenFinished = string.Empty;
                redCards[1].GetComponent<RedCardTween>().enabled = true;
                redCards[1].GetComponent<RedCardTween>().Reset();
                redCards[1].GetComponent<RedCardTween>().Play(true);
                tmp.GetComponent<RedCardTween>().toPosition = new Vector3((tmp.GetComponentInChildren<UISprite>().transform.localScale.x * redCardScale + 20.0f) * 2.0f, 0.0f, -420.0f);
                tmp.GetComponent<RedCardTween>().eventReceiver = gameObject;

                if (hourglass.GetComponent<Hourglass>().leftTime > 1)
                  tmp.GetComponent<RedCardTween>().callWhenFinished = "ActivatePad";

                tmp.GetComponentInChildren<UILabel>().text = answerLabel.text;
                redCards[2] = tmp;
                break;
              default :
                break;
            }

          // The input is cleared straight away in LIGHT_SPEED, while CALCULATING_ACE clears it in
          // CloseChest.
          answerLabel.text = string.Empty;
        }
      }
    }
  }

/// <summary>
/// Clears the typed answer, but only while input is open, so an answer under evaluation stays
/// visible.
/// </summary>
void EraseAnswer() {
  if (GameManager.instance.isPadActive) {
    answerLabel.text = string.Empty;
  }
}

  /// <summary>
  /// Ends the current question as lost when time runs out. It closes the pad, raises the menu,
  /// tints the coin red and drops a band showing the expected answer. The next question is
  /// scheduled with the same timing rule as the lose band.
  /// </summary>
  public void TimesUp() {
    GameManager.instance.isPadActive = false;
    if (slideMenu.GetComponent<MenuButton>().down) {
      slideMenu.GetComponent<MenuButton>().SlideMenuUp();
    }

    goldCoin[index].gameObject.GetComponentInChildren<UISlicedSprite>().color = Color.red;
    glows[index].SetActive(false);
    GameObject tmp = Instantiate(timesUpBand) as GameObject;
    tmp.transform.parent = parentPanel.transform;
    tmp.GetComponent<UIStretch>().relativeSize.y = gameObject.GetComponent<GameRoot>().bandStretch;
    tmp.transform.localPosition = new Vector3(0.0f, 1100.0f, -780.0f);
    tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    tmp.GetComponentsInChildren<UILabel>()[1].text = question.answer.ToString();
    tmp.GetComponent<TweenPosition>().duration = GameManager.instance.var.duration_no_more_essai;
    tmp.GetComponent<BGBandTween>().goingUpDelay = GameManager.instance.var.going_up_no_more_essai;
    tmp.GetComponent<BGBandTween>().gl = this;
    GameManager.instance.end_question = true;
    slideMenu.GetComponent<MenuButton>().canBeDown = false;
    // The band's own prefab delay is used here, because no red card has to land first.
    Invoke("GoToNextQuestion", tmp.GetComponent<TweenPosition>().delay + tmp.GetComponent<TweenPosition>().duration * 2 + tmp.GetComponent<BGBandTween>().goingUpDelay);
  }

  /// <summary>
  /// Moves to the next question, or ends the level after the tenth. For another question it clears
  /// the previous render, attempts and red cards, loads the question's sounds and plays the banner.
  /// At the end it saves the score, records the result in GameManager and shows the next-level band
  /// or the lose popup.
  /// </summary>
  void GoToNextQuestion() {
    ++index;

    // Ten questions per level: index 10 means the level is over.
    if (index < 10) {
      glows[index].SetActive(true);
      glows[index].GetComponent<TweenAlpha>().Play(true);
      FlurryWrapper.LogEvent(GameManager.instance.mode, GameManager.instance.classLevel, difficulty, GameManager.instance.level, index+1);
      cadre.SetActive(true);

      // The children are collected first, then destroyed, so the loop over childCount reads a
      // stable list.
      List<GameObject> children = new List<GameObject>();

      for (int i = 0; i < cadre.transform.childCount; i++) {
        children.Add(cadre.transform.GetChild(i).gameObject);
      }

      foreach(GameObject child in children) {
        Destroy(child);
      }

      question = GameManager.instance.questions.NextQuestion();

      questionBoard.label.text = question.ToString();
      questionBoard.gameObject.SetActive(false);

      answerLabel.text = string.Empty;

      // tries is reset to the attempts for the difficulty, and every chest goes back to its open
      // sprite.
      if (mode == modeEnum.CALCULATING_ACE) {
        foreach(UISprite s in chests) {
          if (difficulty == difficultyEnum.EASY) {
            s.spriteName = "Chest_copper";
            s.MakePixelPerfect();
            tries = 3;
          }else if (difficulty == difficultyEnum.MEDIUM) {
            s.spriteName = "Chest_silver";
            s.MakePixelPerfect();
            tries = 2;
          }else{
            s.spriteName = "Chest_gold";
            s.MakePixelPerfect();
            // MakePixelPerfect resizes the sprite to its pixel size, so the gold chest's 1.5×
            // scale has to be set again afterwards.
            s.gameObject.transform.localScale = new Vector3(s.GetAtlasSprite().inner.width * 1.5f, s.GetAtlasSprite().inner.height * 1.5f, 1.0f);
            tries = 1;
          }
        }
      }else{
        // LIGHT_SPEED resets the hourglass and empties the red-card row count instead.
        hourglass.gameObject.GetComponent<Hourglass>().ResetTimer();
        nb_redCards = 0;
      }

      foreach(GameObject c in redCards) {
        Destroy(c);
      }

      // Clips are queued here but not played; ReadQuestion plays them.
      SoundManager.instance.samples = new List<AudioClip>(question.sounds);

      // PlayBanner closes the pad, so some later call must reopen it for the new question.
      PlayBanner();
    }else{
      GameManager.instance.end_question = false;
      GameManager.instance.isPadActive = false;
      RegisterScore();
      banner.enabled = true;
      // With its callback name cleared, the final banner pass calls nothing when it finishes.
      banner.callWhenFinished = string.Empty;
      banner.Play(true);
      GameManager.instance.level_finished = true;
      // The analytics event below reports question number 11 and marks the end of the level.
      GameManager.instance.score = points;

      FlurryWrapper.LogEvent(GameManager.instance.mode, GameManager.instance.classLevel, difficulty, GameManager.instance.level, index+1);

      // Passing means points ≥ required_points, which also sets level_succed.
      if (points >= GameManager.instance.questions.required_points) {
        SpawnNextLevelBan();
        GameManager.instance.level_succed = true;
      }else{
        SoundManager.instance.StopSounds();
        SoundManager.instance.samples.Clear();

        if(SoundManager.instance.lose_sound != null)
          SoundManager.instance.samples.Add(SoundManager.instance.lose_sound);

        SoundManager.instance.PlaySounds();

        // A failed level still gets the next-level band when PlayerPrefs already marks the next
        // level unlocked, or on level 6. The key looks like "CE2 LIGHT_SPEED 4 unlocked";
        // otherwise the lose popup appears.
        if(PlayerPrefs.GetInt(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(GameManager.instance.level+1).ToString()+" unlocked") == 1 || GameManager.instance.level == 6)
          SpawnNextLevelBan();
        else
          SpawnLosePopUp();
      }
    }
  }

  /// <summary>
  /// Lets the menu slide down again, and renders the question into cadre only when it is empty, so
  /// repeated calls never add a second copy.
  /// </summary>
  public void RenderQuestion() {
    slideMenu.GetComponent<MenuButton>().canBeDown = true;
    if (cadre.transform.childCount <= 0)
      question.RenderIn(cadre);
  }

  /// <summary>
  /// Replays the banner for the next question and keeps input closed with end_question reset while
  /// it runs.
  /// </summary>
  void PlayBanner() {
    banner.enabled = true;
    banner.Play(true);
    GameManager.instance.isPadActive = false;
    GameManager.instance.end_question = false;
  }

  /// <summary>
  /// Callback of a CALCULATING_ACE red card. It shows chest chests.Length - tries as closed, then
  /// spends one attempt. On EASY, three misses close chests 0, 1 and 2 as tries goes 3, 2, 1 and 0.
  /// </summary>
  void CloseChest() {
    SoundManager.instance.StopSounds();
    SoundManager.instance.samples.Clear();

    if (SoundManager.instance.chest_sound != null)
      SoundManager.instance.samples.Add(SoundManager.instance.chest_sound);

    SoundManager.instance.PlaySounds();
    chests[chests.Length - tries].spriteName = "Chest_closed";
    chests[chests.Length - tries].MakePixelPerfect();

    // The gold chest on HARD gets its 1.5× enlargement back after the sprite change.
    if (GameManager.instance.difficulty == difficultyEnum.HARD)
      chests[chests.Length - tries].gameObject.transform.localScale = new Vector3(chests[chests.Length - tries].GetAtlasSprite().inner.width * 1.5f, chests[chests.Length - tries].GetAtlasSprite().inner.height * 1.5f, 1.0f);

    // The decrement must follow the chest update, because the chest index is worked out from
    // tries.
    --tries;

    answerLabel.text = string.Empty;

    // Input reopens only if an attempt is left; at 0 the lose band's Invoke moves on.
    if (tries > 0){
      redCardAnim = false;
      GameManager.instance.isPadActive = true;
    }
  }

  /// <summary>
  /// Callback of the shrinking oldest card in the scrolling red-card row.
  /// </summary>
  void DestroyRedCard() {
    Destroy(toDestroy);
  }

  /// <summary>
  /// Callback of LIGHT_SPEED red cards; it reopens input for another try.
  /// </summary>
  public void ActivatePad() {
    GameManager.instance.isPadActive = true;
  }

  /// <summary>
  /// Shows the lose popup with the score out of numberOfQuestions and how many correct answers are
  /// missing, with singular or plural wording depending on whether that number is above 1. Its
  /// button shows the next level number, capped at 6. It then queues a score clip and the clip
  /// named by the missing count: required 7 with 4 points loads "Sounds/miss_3".
  /// </summary>
  void SpawnLosePopUp() {
    GameObject tmp = Instantiate(popUpLose) as GameObject;
    tmp.transform.parent = parentPanel.transform;
    tmp.transform.localPosition = new Vector3(0.0f, 0.0f, -780.0f);
    tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    tmp.GetComponent<MenuButton>().parent = parentPanel;
    tmp.GetComponent<TweenScale>().delay = GameManager.instance.var.lose_popup_delay;
    (tmp.transform.FindChild("Txt_popup")).GetComponent<UILabel>().text = "Total de bonnes réponses : \t\t\t" + points + " sur " + GameManager.instance.questions.numberOfQuestions + "\n\nIl te manque " + (GameManager.instance.questions.required_points - points);
    (tmp.transform.FindChild("Txt_popup")).GetComponent<UILabel>().text += ((GameManager.instance.questions.required_points - points) > 1 ? " bonnes\nréponses pour passer à la\npartie suivante" : " bonne\nréponse pour passer à la\npartie suivante");
    (tmp.transform.FindChild("ibtnslc_Bigbutton")).GetComponentInChildren<UILabel>().text = GameManager.instance.level < 6 ? (GameManager.instance.level + 1).ToString() : "6";

    SoundManager.instance.StopSounds();
    SoundManager.instance.samples.Clear();
    SoundManager.instance.samples.Add(Resources.Load("Sounds/VoiciTonScore", typeof(AudioClip)) as AudioClip);
    SoundManager.instance.samples.Add(Resources.Load("Sounds/miss_" + (GameManager.instance.questions.required_points - points), typeof(AudioClip)) as AudioClip);

    SoundManager.instance.PlaySounds();
  }

  /// <summary>
  /// Drops the next-level band, sets the "Score" label's tween to the points, and plays
  /// "VoiciTonScore" followed by one closing clip.
  /// </summary>
  void SpawnNextLevelBan() {
    GameObject tmp = Instantiate(nextLevelBand) as GameObject;
    tmp.transform.parent = parentPanel.transform;
    tmp.GetComponent<UIStretch>().relativeSize.y = gameObject.GetComponent<GameRoot>().bandStretch;
    tmp.transform.localPosition = new Vector3(0.0f, 1100.0f, -780.0f);
    tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    tmp.GetComponent<MenuButton>().parent = parentPanel;
    tmp.GetComponent<TweenPosition>().delay = GameManager.instance.var.win_ban_delay;
    GameObject.Find("Score").GetComponent<TweenNumericLabel>().to = points;

    SoundManager.instance.StopSounds();
    SoundManager.instance.samples.Clear();
    SoundManager.instance.samples.Add(Resources.Load("Sounds/VoiciTonScore", typeof(AudioClip)) as AudioClip);

    // The clip is chosen in this order: level 6 gets bravo2, then an already unlocked next level
    // gets ContinuePartieSuivante. Otherwise the points decide: up to 6 gets bien_6, 7 or 8 gets
    // bien_7 or bien_8, 9 gets tres_bien, and 10 gets bravo.
    if(GameManager.instance.level == 6)
      SoundManager.instance.samples.Add(Resources.Load("Sounds/bravo2", typeof(AudioClip)) as AudioClip);
    else if(PlayerPrefs.GetInt(GameManager.instance.classLevel.ToString()+" "+GameManager.instance.mode.ToString()+" "+(GameManager.instance.level+1).ToString()+" unlocked") == 1 || (GameManager.instance.level == 6 && points < GameManager.instance.questions.required_points))
      SoundManager.instance.samples.Add(Resources.Load("Sounds/ContinuePartieSuivante", typeof(AudioClip)) as AudioClip);
    else if(points <= 6)
      SoundManager.instance.samples.Add(Resources.Load("Sounds/bien_6", typeof(AudioClip)) as AudioClip);
    else if(points < 9)
      SoundManager.instance.samples.Add(Resources.Load("Sounds/bien_"+points, typeof(AudioClip)) as AudioClip);
    else if(points == 9)
      SoundManager.instance.samples.Add(Resources.Load("Sounds/tres_bien", typeof(AudioClip)) as AudioClip);
    else
      SoundManager.instance.samples.Add(Resources.Load("Sounds/bravo", typeof(AudioClip)) as AudioClip);

    // Playback starts at the first queued clip.
    SoundManager.instance.PlaySoundAt(0);
  }

  /// <summary>
  /// Saves this level's result under keys built from class, mode and level, such as "CE2
  /// CALCULATING_ACE 3 score". A higher difficulty always replaces a lower saved one, whatever the
  /// score. At the same difficulty, or with nothing saved, the score is saved when it is at least
  /// the previous one. A lower difficulty never replaces a higher one: saved MEDIUM 8, then EASY
  /// 10, stays MEDIUM 8.
  /// </summary>
  void RegisterScore() {
    string savedDifficulty = PlayerPrefs.GetString(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " +GameManager.instance.level.ToString()+ " difficulty");
    int lastScore = PlayerPrefs.GetInt(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " + GameManager.instance.level.ToString() + " score");

    if (savedDifficulty == "EASY" && (GameManager.instance.difficulty == difficultyEnum.HARD || GameManager.instance.difficulty == difficultyEnum.MEDIUM)){
      PlayerPrefs.SetString(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " +GameManager.instance.level.ToString()+ " difficulty", GameManager.instance.difficulty.ToString());
      PlayerPrefs.SetInt(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " + GameManager.instance.level.ToString() + " score", points);
    }else if (savedDifficulty == "MEDIUM" && (GameManager.instance.difficulty == difficultyEnum.HARD)){
      PlayerPrefs.SetString(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " + GameManager.instance.level.ToString() + " difficulty", GameManager.instance.difficulty.ToString());
      PlayerPrefs.SetInt(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " + GameManager.instance.level.ToString() + " score", points);
    }else if (lastScore <= points){
      // With nothing saved, the difficulty reads as an empty string and the score as 0, so the
      // first result is always stored.
      if ((savedDifficulty == "EASY" && GameManager.instance.difficulty == difficultyEnum.EASY) || (savedDifficulty == "MEDIUM" && GameManager.instance.difficulty == difficultyEnum.MEDIUM) || (savedDifficulty == "HARD" && GameManager.instance.difficulty == difficultyEnum.HARD) || savedDifficulty == string.Empty){
        PlayerPrefs.SetString(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " + GameManager.instance.level.ToString() + " difficulty", GameManager.instance.difficulty.ToString());
        PlayerPrefs.SetInt(GameManager.instance.classLevel.ToString() + " " + GameManager.instance.mode.ToString() + " " + GameManager.instance.level.ToString() + " score", points);
      }
    }
  }

  /// <summary>
  /// Replays the current question's clips only when nothing is playing and the level is still
  /// running.
  /// </summary>
  void ReadQuestion() {
    if (!SoundManager.instance.playing && index < 10){
      SoundManager.instance.StopSounds();
      SoundManager.instance.samples.Clear();
      SoundManager.instance.samples = new List<AudioClip>(question.sounds);
      SoundManager.instance.PlaySounds();
    }
  }
}
