/*
 * Turns HUD button presses and the chosen steering mode into throttle, brake and steer input for
 * the driven vehicle, and mirrors the vehicle's speed, RPM, gear and health back onto NGUI
 * widgets. Press and release handlers only set static flags such as isAccel, isReverse, isLeft and
 * isBrakePressed. FixedUpdate reads those flags every physics step, ramps them by a fixed factor
 * and writes the result to target. Toggle buttons (engine, lights, indicators, seatbelt, wipers,
 * hazard) flip fields in WheelControllerGenericNew.curStatus, swap their on/off button objects and
 * forward the state to the vehicle's visuals. Driving mistakes and good actions build the shared
 * msg string, which ded_xp or inc_xp shows on msgPanel and then fades out through iTween. Start
 * caches the tween statics used by the tutorial and indicator handlers, so it has to run before
 * those handlers are called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using CarDerby2017;

public class HUDMenuEventListner : MonoBehaviour {
    public JetPackCoolDown EnergyBar;
    /// <summary>
    /// LateUpdate multiplies the vehicle speed by this before showing it. For example, a speed of
    /// 10 is displayed as "26".
    /// </summary>
    public static float SpeedMultiplier = 2.6f;
    GameObject car;
    public GameObject RespawnPopup;
    public GameObject[] switchableObjects;
    public GameObject SitButtonRoot;
    public GameObject playerHealthGO;
    public EVP.VehicleController target;
    public UISprite healthBar;
    public UISprite armorBar;
    public UISprite playerHealthBar;
    public EVP.VehicleManager vm;
  
    DeviceOrientation orientation;
    public SteeringWheel steeringWheel;
    private AudioSource soundManagerAudio;
    private Vector3 org;

    /// <summary>
    /// Shows the respawn popup and hides it 2.5 s later. Each call starts its own timer, so the
    /// popup hides 2.5 s after the earliest call that is still pending.
    /// </summary>
    public void diplayRespawnPopup()
    {
        RespawnPopup.SetActive(true);

        StartCoroutine(DisableRespawnPopUP());

    }
    IEnumerator DisableRespawnPopUP()
    {
        yield return new WaitForSeconds(2.5f);
        RespawnPopup.SetActive(false);
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so the control layout is applied here as well as in
    /// Start. The vehicle's audio is unmuted only once a target is assigned.
    /// </summary>
    public void OnEnable()
    {
        changecontrols();
        if (target)
        {
            target.GetComponent<EVP.VehicleAudio>().MuteSound(false);
        }
    }

    /// <summary>
    /// Hiding the HUD mutes the vehicle's audio, and showing the HUD again unmutes it through
    /// OnEnable.
    /// </summary>
    public void OnDisable()
    {
        changecontrols();
        if (target)
        {
            target.GetComponent<EVP.VehicleAudio>().MuteSound(true);
        }
    }

    /// <summary>
    /// Runs 3.5 s after StartTutorial. The sit button root stays hidden on level 1 and is shown on
    /// every other level.
    /// </summary>
    IEnumerator ActivateSwitchButton()
    {
        yield return new WaitForSeconds(3.5f);
        Debug.Log("Activate Switch B");
        SitButtonRoot.SetActive((UserPrefs.currentLevel == 1) ? false : true);
    }

    /// <summary>
    /// Records the current level as the last level played for its episode. Episode 1 goes to
    /// LastLevelEp1 and any other episode goes to LastLevelEp2. It then saves the prefs, caches the
    /// button tweens into static fields and resets the static control flags, because static fields
    /// keep their values from earlier scenes.
    /// </summary>
    void Start()
    {
        UserPrefs.isMainMenu = false;
        GameManager.Instance.CPShown = false;

        if (UserPrefs.currentEpisode == 1)
        {
            UserPrefs.LastLevelEp1 = UserPrefs.currentLevel;
        }
        else
        {
            UserPrefs.LastLevelEp2 = UserPrefs.currentLevel;
        }

        UserPrefs.Save();
        SitButtonRoot.SetActive(false);
        seatbeltTween = btnseatBeltOff.GetComponent<TweenScale>();
        leftindiTween = btnleftIndiOff.GetComponent<TweenScale>();
        rightindiTween = btnrightIndiOff.GetComponent<TweenScale>();
        engineTween = btnengineOn.GetComponent<TweenScale>();
        GameManager.isShowTapDaq = true;
        // The iterator is only created here. ShowRespawnButton builds a fresh one for every run
        // because a finished IEnumerator cannot be restarted.
        respawnButtonCoroutine = RespawnButtonCoroutine();

        if (UserPrefs.isSound)
        {
            SoundManager.Instance.GetComponent<AudioSource>().mute = false;
            SoundManager.Instance.GetComponent<AudioSource>().enabled = true;
            SoundManager.Instance.GetComponent<AudioSource>().Play();
        }

         GameManager.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
       
        // The armor bar starts hidden. SetCurrentArmor shows it once the armor is above 0.01.
        armorBar.transform.parent.gameObject.SetActive(false);
        GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "level start", "episode " + UserPrefs.currentEpisode, "level " + UserPrefs.currentLevel);
        orientation = Input.deviceOrientation;

        isBrakePressed = false;
        isReverse = false;
        isAccel = false;
        isLeft = false;
        isRight = false;
        steerPressedTime = 0;
        accelPressedTime = 0;
        brakePressedTime = 0;
        isReset = false;
        rpmSprite.fillAmount = 0;

        SubMenusManager.Instance.SetHud(gameObject);
        changecontrols();
    }

    public void CheckForTutorial()
    {
        if (UserPrefs.currentLevel <= 3)
        {
        }
    }

    /// <summary>
    /// Ramp step added to the throttle, reverse or keyboard-steer value on each FixedUpdate. For
    /// example, after 40 steps with the accelerate button held, throttleInput is 40 × 0.025 = 1.0.
    /// </summary>
    float factor = 0.025f;
    public GameObject leftSteerBtn;
    public GameObject rightSteerBtn;

    [SerializeField]
    public static string msg = string.Empty;
    public static bool isTutorialShown = false;

    bool isTutorialPresent = false;

    /// <summary>
    /// changecontrols shows one of these two sets, depending on UserPrefs.accelerometerFactor.
    /// </summary>
    public GameObject[] NewControls;
    public GameObject[] OldControls;
    public GameObject btnFwdDrive;
    public GameObject btnRwdDrive;

    //Controls of the car.
    bool isBackDrive = false;

    public GameObject btnleftIndiOn;
    public GameObject btnleftIndiOff;
    public GameObject btnrightIndiOn;
    public GameObject btnrightIndiOff;
    public GameObject btnseatBeltOn;
    public GameObject btnseatBeltOff;
    public GameObject sportsModeOnBtn;
    public GameObject sportsModeOffBtn;
    public GameObject btnengineOn;
    public GameObject btnengineOff;
    public GameObject horn;

    public GameObject[] lights;
    /// <summary>
    /// One-based index into lights for the current light mode. onClickLights cycles it from 1 up to
    /// lights.Length and back to 1.
    /// </summary>
    int lightsposition = 1;
    int gearposition = 1;
    public GameObject btnwiperOn;
    public GameObject btnwiperOff;
    public GameObject btnhazardOn;
    public GameObject btnhazardOff;
    public GameObject speedometer;
    public GameObject beltOn;
    public GameObject beltOff;
    public UIWidget TutorialContainer;
    public UIWidget TutorialContainer2;
    bool soundChanged = false;

    bool respawnButtonEnabled;
    IEnumerator respawnButtonCoroutine;

    /// <summary>
    /// Shared input state. The press and release handlers set it, and FixedUpdate turns it into
    /// vehicle input. leftindi and rightindi hold the indicator toggles.
    /// </summary>
    public static bool isReverse, isAccel, isLeft, isRight, isBrakePressed,
        seatbelt, leftindi, rightindi, isReset; // control related
    /// <summary>
    /// on, lefton and righton hold the blink phase for the hazard and indicator loops. invalidindi
    /// makes the next indiError use the wrong-indicator message.
    /// </summary>
    bool on = false, lefton = false, righton = false, invalidindi = false;

    //Control Variables
    public static float steerPressedTime, accelPressedTime, reversePressedTime, brakePressedTime;
    public static bool isPaused = false;

    /// <summary>
    /// Elapsed play time in seconds. It grows only while FixedUpdate runs, so it stops while
    /// Time.timeScale is 0.
    /// </summary>
    public float time;


    public UILabel timerLabel;
    public UILabel speedLabel, gearLabel, rpmLabel;

    public UILabel MinusXPLbl, PlusXPLbl;

    public static TweenScale seatbeltTween, leftindiTween, rightindiTween, engineTween;

    private UILabel currentTutorialLabel;
    private int currentTutorialLabelNo = 1;
    public UILabel[] TutorialLabels;

    public GameObject ShowTutorialButtons;
    public GameObject CloseTutorialButton;
    public static bool playerInFanTrigger = false;

    public GameObject respawnButton;
    /// <summary>
    /// Runs once per physics step. It advances the timer, derives steerPressedTime from the active
    /// steering mode, and then writes throttle, brake and steer to target. The order matters: the
    /// brake block comes after the throttle branches so that braking overrides them.
    /// </summary>
    void FixedUpdate()
    {
        time += Time.deltaTime;
        // Shows minutes and seconds. For example, time = 125.7 is shown as "2 : 05".
        timerLabel.text = string.Format("{0:0} : {1:00}", Mathf.Floor(time / 60), Mathf.Floor(time % 60));
        // Inside a fan trigger, the player's car gets a strong sideways push along its own right
        // axis while a turn button is held.
        if(playerInFanTrigger && ManagerOperations.instance.personAccounts.player!=null && ManagerOperations.instance.personAccounts.player.carControl != null)
        {
            GameObject car = ManagerOperations.instance.personAccounts.player.carControl.gameObject;
            if (isRight)
                car.GetComponent<Rigidbody>().AddForce(car.transform.right * 500, ForceMode.Acceleration);
            if (isLeft)
                 car.GetComponent<Rigidbody>().AddForce(-car.transform.right * 500, ForceMode.Acceleration);
        
        }

        // Mode 2 uses the steer buttons. The value moves 0.025 per step while a button is held,
        // and the release handlers reset it to 0.
        if (UserPrefs.accelerometerFactor == 2)
        {
            //keyboard
            if (isLeft)
                steerPressedTime -= factor;
            else if (isRight)
                steerPressedTime += factor;

        }
        if (UserPrefs.accelerometerFactor == 0)
        {
            //wheel
            steerPressedTime = steeringWheel.GetInput();
        }
        // Mode 1 uses phone tilt. Tilt with |x| up to 0.2 is a dead zone and steers 0. Beyond
        // that, x = 0.3 gives a steer of 0.45, and x = 0.8 gives 1.2.
        if (UserPrefs.accelerometerFactor == 1)
        {
            //tilt phone
            if (Input.acceleration.x * 2 < -0.4f || Input.acceleration.x * 2 > 0.4f)
                steerPressedTime = Input.acceleration.x * 1.5f;
            else
                steerPressedTime = 0;
        }
        // Records the sign of the steering in curStatus.turn. leftIndiOn and rightIndiOn later
        // compare it with the indicator that is on.
        if (steerPressedTime > 0)
            WheelControllerGenericNew.curStatus.turn = 1;
        else if (steerPressedTime < 0)
            WheelControllerGenericNew.curStatus.turn = -1;
        else
            WheelControllerGenericNew.curStatus.turn = 0;


        // Everything above still runs without a vehicle, so the timer and the steering state keep
        // updating.
        if (target == null)
            return;

        if (isAccel)
        {

            // Forward drive writes the ramped value to throttleInput and its negation to
            // brakeInput.
            accelPressedTime = factor + accelPressedTime;
            reversePressedTime = 0;
            /*acceleration*/
            target.throttleInput = accelPressedTime;
            target.brakeInput = -accelPressedTime;
        }

        else if (isReverse)
        {


            // Reverse drive sends the ramp as negative throttle. accelPressedTime is cleared so
            // that switching back to forward starts from 0.
            reversePressedTime = factor + reversePressedTime;
            accelPressedTime = 0;
            /*acceleration*/
            target.throttleInput = -reversePressedTime;
            target.brakeInput = 0;
        }
        else
        {
            accelPressedTime = 0;
            reversePressedTime = 0;
            target.throttleInput = 0;
            target.brakeInput = 0;
        }



        // This runs after the throttle branches, so brakeInput is 1 whenever the brake is held.
        // Clearing the ramps means the throttle builds up from 0 again after the brake is
        // released.
        if (isBrakePressed)
        {
            accelPressedTime = 0;
            reversePressedTime = 0;
            target.brakeInput = 1;
        }

        // A steer value outside [-1, 1], such as 1.2 from a strong tilt, is not applied, so
        // steerInput keeps its previous value.
        if (steerPressedTime >= -1 && steerPressedTime <= 1)
        {
            target.steerInput = steerPressedTime;
        }
        if (isRight)
        {
            DebugNew.Log("Right!");
            // This second push is applied to target in world space, with a smaller force than the
            // push on the player's car above.
            if (playerInFanTrigger)
            {
                target.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 50, ForceMode.Acceleration);
                Debug.Log("Running Right!");
            }


        }

        else if (isLeft)
        {
            DebugNew.Log("Left!");
            if (playerInFanTrigger)
            {
                target.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 50, ForceMode.Acceleration);
                DebugNew.Log("Running Left!");
            }

        }
    }

    

    /// <summary>
    /// Raises the cached sound manager volume by a factor of two when the HUD is destroyed, if that
    /// audio source is set.
    /// </summary>
    void OnDestroy()
    {
        if (soundManagerAudio)
        {
            soundManagerAudio.volume *= 2;
        }
    }
	

    /// <summary>
    /// Updates the labels after all Update calls. The sign check shows the speed as a positive
    /// number: a speed of -5 gives -5 × -2.6 = 13. The int cast truncates, so 10.3 × 2.6 = 26.78 is
    /// shown as 26.
    /// </summary>
    void LateUpdate()
    {

        if (target == null)
            return;

        if (target.speed > 0)
        {
            speedLabel.text = ((int)((target.speed) * SpeedMultiplier)).ToString();
        }
        else
            speedLabel.text = ((int)((target.speed) * -SpeedMultiplier)).ToString();

        rpmLabel.text = ((int)target.GetComponent<EVP.VehicleVisuals>().getRPM()).ToString();
        gearLabel.text = target.GetComponent<EVP.VehicleAudio>().simulatedGear.ToString();
        // The simulated gear -1 is displayed as "R".
        if (gearLabel.text.Equals("-1"))
            gearLabel.text = "R";



    }

    /// <summary>
    /// Blinks the hazard buttons once a second by starting itself again. The loop ends on the first
    /// tick after isHazard is cleared and leaves the buttons in their last phase.
    /// </summary>
    IEnumerator hazardson()
    {
        yield return new WaitForSeconds(1f);
        if (WheelControllerGenericNew.curStatus.isHazard)
        {
            on = !on;
            btnhazardOn.SetActive(on);
            btnhazardOff.SetActive(!on);
            StartCoroutine(hazardson());
        }
    }

    /// <summary>
    /// Blinks the left indicator buttons while curStatus.indi is -1. indirighton below does the
    /// same for the right indicator while indi is 1.
    /// </summary>
    IEnumerator indiLefton()
    {
        yield return new WaitForSeconds(1f);
        if (WheelControllerGenericNew.curStatus.indi == -1)
        {
            lefton = !lefton;
            btnleftIndiOn.SetActive(lefton);
            btnleftIndiOff.SetActive(!lefton);
            StartCoroutine(indiLefton());
        }
    }

    IEnumerator indirighton()
    {
        yield return new WaitForSeconds(1f);
        if (WheelControllerGenericNew.curStatus.indi == 1)
        {
            righton = !righton;
            btnrightIndiOn.SetActive(righton);
            btnrightIndiOff.SetActive(!righton);
            StartCoroutine(indirighton());
        }
    }

    /// <summary>
    /// After half a second, starts pulsing the seatbelt button, but only if the belt is still
    /// unfastened.
    /// </summary>
    IEnumerator seatBelt_tutorial()
    {
        yield return new WaitForSeconds(0.5f);
        if (!WheelControllerGenericNew.curStatus.seatbelt)
            seatbeltTween.enabled = true;
    }

    IEnumerator leftIndi_Tutorial()
    {
        yield return new WaitForSeconds(0.5f);
        leftindiTween.enabled = true;
    }

    IEnumerator rightIndi_Tutorial()
    {
        yield return new WaitForSeconds(0.5f);
        rightindiTween.enabled = true;
    }

    /// <summary>
    /// Three seconds after the right indicator goes on, if it is still on and the car is not
    /// steering right, turns it off by calling onClickRightIndi. It then reports a wrong-indicator
    /// error through invalidindi. leftIndiOn below mirrors this for the left side.
    /// </summary>
    IEnumerator rightIndiOn()
    {
        yield return new WaitForSeconds(3f);
        if (WheelControllerGenericNew.curStatus.turn != 1 && rightindi)
        {
            onClickRightIndi();
            invalidindi = true;
            indiError();
        }
    }

    IEnumerator leftIndiOn()
    {
        yield return new WaitForSeconds(3f);
        if (WheelControllerGenericNew.curStatus.turn != -1 && leftindi)
        {
            onClickLeftIndi();
            invalidindi = true;
            indiError();
        }
    }

    /// <summary>
    /// Checks the belt state half a second after it is started. The first time the belt is found
    /// fastened, XP is awarded and isFirstTime is cleared. An unfastened belt is penalised on every
    /// check, and onPressAccelerateForward starts a check on each press outside parking mode.
    /// </summary>
    IEnumerator SeatBelt_check()
    {
        yield return new WaitForSeconds(0.5f);
        if (WheelControllerGenericNew.curStatus.seatbelt && WheelControllerGenericNew.isFirstTime)
        {
            WheelControllerGenericNew.isFirstTime = false;
            beltCor();
        }
        if (!WheelControllerGenericNew.curStatus.seatbelt)
            beltError();
    }

    IEnumerator signal_Tutorial()
    {
        yield return new WaitForSeconds(1f);
        msg = "Traffic Signal ahead!";
    }

    /// <summary>
    /// iTween calls this by name on gameObject, as set by onupdatetarget in HideLabel, to fade the
    /// message panel.
    /// </summary>
    void updateLabelAlpha(float alpha)
    {
        msgPanel.alpha = alpha;
    }

    public void HideLabel()
    {
        // Keeps the message fully visible for 2 s, then fades the panel alpha from 1 to 0 over 2
        // s.
        iTween.ValueTo(msgPanel.gameObject, iTween.Hash("from", 1, "to", 0, "delay", 2, "time", 2,
            "onupdate", "updateLabelAlpha", "easeType", "easeOutCubic", "OnFinished", "destroyobject",
            "onupdatetarget", gameObject));
    }

    void MoveLabel()
    {
        HideLabel();
    }

    /// <summary>
    /// Clears both indicator flags, makes sure the message panel object is active but transparent,
    /// and shows the belt-off icon.
    /// </summary>
    void ini_Status()
    {
        org=new Vector3(msgPanel.transform.localPosition.x ,msgPanel.transform.localPosition.y ,msgPanel.transform.localPosition.z);
        leftindi = false;
        rightindi = false;
        if (!msgPanel.gameObject.activeSelf)
            msgPanel.gameObject.SetActive(true);
        msgPanel.alpha = 0;
        
        beltOn.SetActive(false);
        beltOff.SetActive(true);
    }

    /// <summary>
    /// Resets every toggle button to its off look and stops the tutorial pulses. Uses the tween
    /// statics, so Start must have run first.
    /// </summary>
    public void ini_bttns()
    {
        seatbeltTween.enabled = false;
        leftindiTween.enabled = false;
        rightindiTween.enabled = false;
        engineTween.enabled = false;
        btnseatBeltOn.SetActive(false);
        btnseatBeltOff.SetActive(true);



        btnleftIndiOn.SetActive(leftindi);
        btnleftIndiOff.SetActive(!leftindi);
        btnrightIndiOn.SetActive(rightindi);
        btnrightIndiOff.SetActive(!rightindi);


        btnwiperOn.SetActive(false);
        btnwiperOff.SetActive(true);
        btnengineOn.SetActive(true);
        btnengineOff.SetActive(false);

      
        sportsModeOffBtn.SetActive(true);
        sportsModeOnBtn.SetActive(false);

        // The loop that follows starts at index 1, so only lights[0] stays active. This matches
        // lightsposition's starting value of 1.
        lights[lightsposition - 1].SetActive(true);

        for (int i = 1; i < lights.Length; i++)
        {
            lights[i].SetActive(false);
        }
    }

    /// <summary>
    /// Counts a mistake, then shows msg on the minus label at full opacity and starts the fade.
    /// mistakes is incremented before any label access, so the count still rises even if a later
    /// step throws. The empty catch then swallows the exception.
    /// </summary>
    public void ded_xp()
    {
        try
        {
            UserPrefs.mistakes++;
            PlusXPLbl.enabled = false;
            MinusXPLbl.enabled = true;
            MinusXPLbl.text = msg;
            msgPanel.alpha = 1.0f;
            MoveLabel();
        }
        catch
        {
        }

    }

    /// <summary>
    /// Shows msg on the plus label and starts the same fade as ded_xp. Unlike ded_xp, it does not
    /// touch the mistakes count.
    /// </summary>
    public void inc_xp()
    {
        MinusXPLbl.enabled = false;
        PlusXPLbl.enabled = true;
        PlusXPLbl.text = msg;
        msgPanel.GetComponent<UIWidget>().alpha = 1.0f;
        msgPanel.alpha = 1.0f;
        MoveLabel();
    }

    public void beltError()
    {
        // Each message is built from a Constants text, then " -" or " +", the XP amount from
        // Constants, and the Constants.xp suffix.
        msg = Constants.msgBeltError + " -" + Constants.beltXP + Constants.xp;
        ded_xp();
    }

    public void beltCor()
    {
        msg = Constants.msgBeltCor + " +" + Constants.beltXP + Constants.xp;
        inc_xp();
    }

    /// <summary>
    /// Uses the wrong-indicator text once if invalidindi was set by leftIndiOn or rightIndiOn, and
    /// clears the flag. Otherwise it uses the missing-indicator text.
    /// </summary>
    public void indiError()
    {
        if (invalidindi)
        {
            invalidindi = false;
            msg = Constants.msgIndiError + " -" + Constants.indiXP + Constants.xp;
        }
        else
        {
            msg = Constants.msgnoIndiError + " -" + Constants.indiXP + Constants.xp;
        }
        ded_xp();
    }

    public void indiCor()
    {
        msg = Constants.msgIndiCor + " +" + Constants.indiXP + Constants.xp;
        inc_xp();
    }

    public void CrossingError()
    {
        msg = Constants.msgNoCrossingError + " -" + Constants.nocrossingXP + Constants.xp;
        ded_xp();
    }

    public void signalError()
    {
        msg = Constants.msgSignalError + " -" + Constants.signalXP + Constants.xp;
        ded_xp();
    }

    public void signalCor()
    {
        msg = Constants.msgSignalCor + " +" + Constants.signalXP + Constants.xp;
        inc_xp();
    }

    public void speedError()
    {
        msg = Constants.msgSpeedError + " -" + Constants.speedXP + Constants.xp;
        ded_xp();
    }

    public void collisionError()
    {
        msg = Constants.msgCollision + " -" + Constants.collisionXP + Constants.xp;
        ded_xp();
    }

    #region TutorialMethods 

    /// <summary>
    /// On levels below 3, shows the second tutorial panel with an idle camera and stops there. On
    /// other levels, it hides the sit button root, schedules its return through
    /// ActivateSwitchButton and starts the countdown animation.
    /// </summary>
    public void StartTutorial()
    {

        if (UserPrefs.currentLevel < 3)
        {
            TutorialContainer2.gameObject.SetActive(true);

            Camera.main.GetComponent<CarDerby2017.CameraController>().cameraType = CarDerby2017.CameraType.Idle;
            return;
        }
      
            SitButtonRoot.SetActive(false);

            StartCoroutine(ActivateSwitchButton());

            Camera.main.GetComponent<GameStartAnim>().Start321Animation();
       
    }
    /// <summary>
    /// Skipping the first tutorial marks it as shown and moves to the second panel.
    /// OnClickSkipTutorial2 closes that panel and starts the countdown.
    /// </summary>
    public void OnClickSkipTutorial()
    {
       
        TutorialContainer.gameObject.SetActive(false);
        UserPrefs.isTutorialShown = true;
        TutorialContainer2.gameObject.SetActive(true);
    }

    public void OnClickSkipTutorial2()
    {

    
        TutorialContainer2.gameObject.SetActive(false);
        Camera.main.GetComponent<CameraController>().cameraType = CarDerby2017.CameraType.GivingRoundView;
        SitButtonRoot.SetActive(false);
        Camera.main.GetComponent<GameStartAnim>().Start321Animation();

    }

    /// <summary>
    /// currentTutorialLabelNo starts at 1, meaning label 0 is showing. With 3 labels, the first
    /// click shows label 1. The second click swaps in the close button and shows label 2. The third
    /// click closes the tutorial.
    /// </summary>
    public void OnClickNextTutorial()
    {
        if (currentTutorialLabelNo + 1 == TutorialLabels.Length)
        {
            ShowTutorialButtons.SetActive(false);
            CloseTutorialButton.SetActive(true);
        }

        if (currentTutorialLabelNo >= TutorialLabels.Length)
        {
            TutorialContainer.gameObject.SetActive(false);
            UserPrefs.isTutorialShown = true;
        }
        else
        {
            if(TutorialLabels[currentTutorialLabelNo-1].gameObject)
            TutorialLabels[currentTutorialLabelNo - 1].gameObject.SetActive(false);

            TutorialLabels[currentTutorialLabelNo].gameObject.SetActive(true);
            currentTutorialLabelNo++;
        }
    }

    #endregion

    //Control Methods
    #region Accelerate
    public void onPressAccelerateForward(bool isDown)
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        // Every accelerate press outside parking mode schedules a seatbelt check, so each press
        // with the belt unfastened costs XP.
        if (Constants.GameMode != Constants.GAME_MODE.PARKING)
            StartCoroutine(SeatBelt_check());

        // With isBackDrive set, the accelerate button drives in reverse; onClickRwdDrive sets it and
        // onClickFwdDrive clears it.
        if (!isBackDrive)
            isAccel = true;
        else
            isReverse = true;
    }
    /// <summary>
    /// Clears both drive flags whichever direction was active. FixedUpdate's idle branch then
    /// zeroes reversePressedTime and the vehicle inputs.
    /// </summary>
    public void onReleaseAccelerateForward()
    {

        if (soundChanged)
        {
            soundManagerAudio.volume *= 4;
            soundChanged = false;
        }
        isAccel = false;
        isReverse = false;
        accelPressedTime = 0;
    }
    #endregion
    #region Brake
    /// <summary>
    /// isDown is not read. The release handler is what clears the brake.
    /// </summary>
    public void onPressBrake(bool isDown)
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        isBrakePressed = true;
        accelPressedTime = 0;
    }
    public void onReleaseBrake()
    {
        isBrakePressed = false;
    }
    #endregion
    #region Car Drive
    public void onClickFwdDrive()
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        isBackDrive = false;
    }
    public void onClickRwdDrive()
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        isBackDrive = true;
    }
    #endregion
    #region Steering Control
    /// <summary>
    /// Sets curStatus.turn right away. FixedUpdate rewrites it from steerPressedTime on the next
    /// physics step.
    /// </summary>
    public void onPressTurnLeft(bool isDown)
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        isLeft = true;
        WheelControllerGenericNew.curStatus.turn = -1;
    }
    /// <summary>
    /// Resetting steerPressedTime snaps button steering back to centre on release. The right-turn
    /// pair below works the same way.
    /// </summary>
    public void onReleaseTurnLeft()
    {
        steerPressedTime = 0;
        isLeft = false;
        WheelControllerGenericNew.curStatus.turn = 0;
    }
    public void onPressTurnRight(bool isDown)
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        isRight = true;
        WheelControllerGenericNew.curStatus.turn = 1;
    }
    public void onReleaseTurnRight()
    {
        steerPressedTime = 0;
        isRight = false;
        WheelControllerGenericNew.curStatus.turn = 0;
    }

    #endregion




    #region Buttons Control
    /// <summary>
    /// Pressing the engine button ends the engine tutorial pulse if it is showing. Turning the
    /// engine off holds the brake through isBrakePressed and switches off running wipers. Turning
    /// it on releases the brake and triggers the start sound.
    /// </summary>
    public void onClickEngine()
    {
        if (isTutorialShown && engineTween.enabled)
        {
            engineTween.enabled = false;
            isTutorialShown = false;
        }
        WheelControllerGenericNew.curStatus.engine = !WheelControllerGenericNew.curStatus.engine;

        btnengineOff.SetActive(!WheelControllerGenericNew.curStatus.engine);
        btnengineOn.SetActive(WheelControllerGenericNew.curStatus.engine);

        if (WheelControllerGenericNew.curStatus.engine)
        {
           GameManager.Instance.ChangeState(GameManager.SoundState.VEHICLESTARTSOUND);
        }
       

        if (!WheelControllerGenericNew.curStatus.engine)
        {
            isBrakePressed = true;
            if (WheelControllerGenericNew.curStatus.isWiper)
            {
                WheelControllerGenericNew.curStatus.isWiper = !WheelControllerGenericNew.curStatus.isWiper;
                target.GetComponent<EVP.VehicleVisuals>().EnableWipers(WheelControllerGenericNew.curStatus.isWiper);
            }

        }
        else
            isBrakePressed = false;
    }
    public void onClickHorn()
    {
    }

    public void onClickWiper()
    {
        WheelControllerGenericNew.curStatus.isWiper = !WheelControllerGenericNew.curStatus.isWiper;
        btnwiperOn.SetActive(WheelControllerGenericNew.curStatus.isWiper);
        btnwiperOff.SetActive(!WheelControllerGenericNew.curStatus.isWiper);
        target.GetComponent<EVP.VehicleVisuals>().EnableWipers(WheelControllerGenericNew.curStatus.isWiper);
    }
    public void onClickHazard()
    {
        WheelControllerGenericNew.curStatus.isHazard = !WheelControllerGenericNew.curStatus.isHazard;
        btnhazardOn.SetActive(WheelControllerGenericNew.curStatus.isHazard);
        btnhazardOff.SetActive(!WheelControllerGenericNew.curStatus.isHazard);
        target.GetComponent<EVP.VehicleVisuals>().SetHazardIndicators(WheelControllerGenericNew.curStatus.isHazard);
    }
    /// <summary>
    /// Steps to the next light mode and wraps around. With 3 entries the mode goes 1, 2, 3, 1.
    /// Headlights are on for any mode above 1, and the mode number is passed on.
    /// </summary>
    public void onClickLights()
    {

        lights[lightsposition - 1].SetActive(false);
        lightsposition++;
        if (lightsposition > lights.Length)
            lightsposition = 1;
        lights[lightsposition - 1].SetActive(true);
        target.GetComponent<EVP.VehicleVisuals>().EnableHeadLights(lightsposition > 1 ? true : false, lightsposition);

    }
    /// <summary>
    /// If the seatbelt tutorial pulse was active, it stops. In non-parking episode 1, when the
    /// first unlock entry equals 2, the right-indicator tutorial follows. The check is started
    /// before the toggle, and it reads the new belt state 0.5 s later.
    /// </summary>
    public void onClickSeatBelt()
    {
        if (seatbeltTween.enabled)
        {
            seatbeltTween.enabled = false;
            if (Constants.GameMode != Constants.GAME_MODE.PARKING)
            {
                if (UserPrefs.currentEpisode == 1 && UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] == 2)
                    StartCoroutine(rightIndi_Tutorial());
            }
        }
        if (WheelControllerGenericNew.isFirstTime && Constants.GameMode != Constants.GAME_MODE.PARKING)
            StartCoroutine(SeatBelt_check());
        WheelControllerGenericNew.curStatus.seatbelt = !WheelControllerGenericNew.curStatus.seatbelt;
        beltOff.SetActive(!WheelControllerGenericNew.curStatus.seatbelt);
        btnseatBeltOff.SetActive(!WheelControllerGenericNew.curStatus.seatbelt);

        beltOn.SetActive(WheelControllerGenericNew.curStatus.seatbelt);
        btnseatBeltOn.SetActive(WheelControllerGenericNew.curStatus.seatbelt);



    }
    /// <summary>
    /// Turning the left indicator on sets indi and lastIndi to -1, and turning it off sets indi to
    /// 0. If the right indicator was on, its flag and buttons are switched off, so only one side is
    /// on. onClickRightIndi mirrors this with 1.
    /// </summary>
    public void onClickLeftIndi()
    {
        if (leftindiTween.enabled)
        {
            leftindiTween.ResetToBeginning();
            leftindiTween.enabled = false;
        }

        if (!leftindi)
        {
            WheelControllerGenericNew.curStatus.indi = -1;
            WheelControllerGenericNew.curStatus.lastIndi = -1;
        }
        else
            WheelControllerGenericNew.curStatus.indi = 0;
        leftindi = !leftindi;
        if (rightindi)
        {
            rightindi = !rightindi;
            btnrightIndiOn.SetActive(rightindi);
            btnrightIndiOff.SetActive(!rightindi);
        }
        btnleftIndiOn.SetActive(leftindi);
        btnleftIndiOff.SetActive(!leftindi);


        target.GetComponent<EVP.VehicleVisuals>().SetLeftIndicator(leftindi);
    }
    public void onClickRightIndi()
    {
        if (rightindiTween.enabled)
        {
            rightindiTween.ResetToBeginning();
            rightindiTween.enabled = false;
        }
        if (!rightindi)
        {
            WheelControllerGenericNew.curStatus.indi = 1;
            WheelControllerGenericNew.curStatus.lastIndi = 1;
        }
        else
            WheelControllerGenericNew.curStatus.indi = 0;


        rightindi = !rightindi;
        if (leftindi)
        {
            leftindi = !leftindi;
            btnleftIndiOn.SetActive(leftindi);
            btnleftIndiOff.SetActive(!leftindi);
        }
        btnrightIndiOn.SetActive(rightindi);
        btnrightIndiOff.SetActive(!rightindi);



        target.GetComponent<EVP.VehicleVisuals>().SetRightIndicator(rightindi);
    }

    #endregion

    /// <summary>
    /// Setting timeScale to 0 also stops FixedUpdate, the timer and every WaitForSeconds coroutine
    /// in this class until the scale is restored.
    /// </summary>
    public void onClickPauseButton()
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;

        isPaused = true;
        Time.timeScale = 0f;
        GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.PAUSED);
    }

    public void onClickCameraButton()
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;
        vm.cameraController.NextCameraMode();
    }

    public void ToggleSportsMode()
    {
        WheelControllerGenericNew.curStatus.sportsMode = !WheelControllerGenericNew.curStatus.sportsMode;
        sportsModeOffBtn.SetActive(!WheelControllerGenericNew.curStatus.sportsMode);
        sportsModeOnBtn.SetActive(WheelControllerGenericNew.curStatus.sportsMode);
        target.SportsModeStatus(WheelControllerGenericNew.curStatus.sportsMode);
    }

    /// <summary>
    /// isDown is not read. The respawn is delegated to the vehicle's WheelControllerGenericNew.
    /// </summary>
    public void onPressRespawn(bool isDown)
    {
        if (GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
            return;

        target.gameObject.GetComponent<WheelControllerGenericNew>().Respawn();
    }

    [HideInInspector]
    public UIWidget msgPanel;
    public UISprite rpmSprite;
   
    public void ChangeVehicle()
    {
       vm.SelectNextVehicle();
    }
    /// <summary>
    /// Mode 0 shows the steering wheel and the old controls, mode 1 shows the new controls, and
    /// mode 2 shows the steer buttons and the old controls. Any other value leaves the layout
    /// unchanged. Exceptions are caught and ignored.
    /// </summary>
    public void changecontrols()
    {
        try
        {
            if (UserPrefs.accelerometerFactor == 0)
            {
                leftSteerBtn.SetActive(false);
                rightSteerBtn.SetActive(false);
                steeringWheel.gameObject.SetActive(true);
                foreach (GameObject g in OldControls)
                {
                    g.SetActive(true);
                }
                foreach (GameObject g in NewControls)
                {
                    g.SetActive(false);
                }
            }
            if (UserPrefs.accelerometerFactor == 1)
            {
                leftSteerBtn.SetActive(false);
                rightSteerBtn.SetActive(false);
                steeringWheel.gameObject.SetActive(false);
                foreach (GameObject g in OldControls)
                {
                    g.SetActive(false);
                }
                foreach (GameObject g in NewControls)
                {
                    g.SetActive(true);
                }
                steeringWheel.gameObject.SetActive(false);
            }
            if (UserPrefs.accelerometerFactor == 2)
            {
                leftSteerBtn.SetActive(true);
                rightSteerBtn.SetActive(true);
                steeringWheel.gameObject.SetActive(false);
                foreach (GameObject g in OldControls)
                {
                    g.SetActive(true);
                }
                foreach (GameObject g in NewControls)
                {
                    g.SetActive(false);
                }
                steeringWheel.gameObject.SetActive(false);
            }
        }
        catch
        {
        }
    }

    public void OnParkingComplete()
    {
    }
    /// <summary>
    /// Besides setting the enter sprites, this activates the CNC controls. stopButtonSprite
    /// deactivates them, and ExitButtonSprite leaves them as they are.
    /// </summary>
    public void EnterButtonSprite()
    {
        sitButton.GetComponent<UIButton>().normalSprite = "enter-up";
        sitButton.GetComponent<UIButton>().pressedSprite = "enter-p";
        sitButton.GetComponent<UIButton>().hoverSprite = "enter-up";
        if (!ManagerOperations.instance.CNCControls.activeSelf)
        {
            ManagerOperations.instance.CNCControls.SetActive(true);
            DebugNew.LogError("Turning on cncControls");
        }
    }


    public void stopButtonSprite()
    {
        sitButton.GetComponent<UIButton>().normalSprite = "stop-up";
        sitButton.GetComponent<UIButton>().pressedSprite = "stop-p";
        sitButton.GetComponent<UIButton>().hoverSprite = "stop-up";
        ManagerOperations.instance.CNCControls.SetActive(false);
    }
    public void ExitButtonSprite()
    {
        sitButton.GetComponent<UIButton>().normalSprite = "exit-up";
        sitButton.GetComponent<UIButton>().pressedSprite = "exit-p";
        sitButton.GetComponent<UIButton>().hoverSprite = "exit-up";
    }

    /// <summary>
    /// The player health display is always set to the opposite of the switchable objects.
    /// </summary>
    public void ToggleSwitchableObjects(bool check)
    {
        foreach (GameObject go in switchableObjects)
        {
            go.SetActive(check);
        }
        playerHealthGO.SetActive(!check);
    }

    public void ToggleSitButton()
    {
        if (ManagerOperations.instance.personAccounts.player)
            ManagerOperations.instance.personAccounts.player.SitButtonPressed();
        Debug.Log("Activate Switch P");
    }

    public GameObject sitButton;
    /// <summary>
    /// Enables the sit button and stops its animator, then picks the sprite for the person mode.
    /// Busy hides the button. Drive hides it on episode 1, level 1, and otherwise shows the exit
    /// sprite. Values without a case keep the button visible with its previous sprite.
    /// </summary>
    public void ToggleButtonForSit(PersonMode person)
    {
        sitButton.SetActive(true);
        sitButton.GetComponent<Animator>().enabled = false;
        switch (person)
        {
            case PersonMode.FreeWalk:
                {
                    EnterButtonSprite();
                }
                break;
            case PersonMode.Busy:
                {
                    sitButton.SetActive(false);
                }
                break;
            case PersonMode.Drive:
                {
           
                    if (UserPrefs.currentLevel == 1 && UserPrefs.currentEpisode == 1)
                    {
                        sitButton.SetActive(false);
                    }
                    else ExitButtonSprite();

                }
                break;
            case PersonMode.WalkTowardsCar:
                {
                    stopButtonSprite();
                }
                break;

        }
    }

    /// <summary>
    /// Expects health as a 0–1 fraction. Any value below 0.99 hides the armor bar, and exactly 0
    /// hides the health bar. The value is stored as a percentage, so 0.75 becomes 75.
    /// </summary>
    public void SetCurrentHealth(float newHealth)
    {
        if (newHealth < 0.99f)
        {
            armorBar.transform.parent.gameObject.SetActive(false);
        }
        if(newHealth == 0)
        {
            healthBar.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            healthBar.transform.parent.gameObject.SetActive(true);
        }
        healthBar.fillAmount = newHealth;
        Constants.curHealth = newHealth*100f;
    }

    /// <summary>
    /// Player health follows the same rules as vehicle health but without the armor rule.
    /// </summary>
    public void SetCurrentPlayerHealth(float newHealth)
    {
        // Player health toggles the player health bar's parent and writes its fill.
        if (newHealth == 0)
        {
            playerHealthBar.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            playerHealthBar.transform.parent.gameObject.SetActive(true);
        }
        playerHealthBar.fillAmount = newHealth;
        Constants.curPlayerHealth = newHealth * 100f;
    }

    /// <summary>
    /// Armor at or below 0.01 hides its bar, and the fill is still written.
    /// </summary>
    public void SetCurrentArmor(float newArmor)
    {
        if (newArmor <= 0.01f)
        {
            armorBar.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            armorBar.transform.parent.gameObject.SetActive(true);
        }
        armorBar.fillAmount = newArmor;

    }

    /// <summary>
    /// Both bars end up hidden: armor 0 hides the armor bar, and health 0 hides the health bar.
    /// </summary>
    public void ResetHealthAndArmor()
    {
        SetCurrentArmor(0);
        SetCurrentHealth(0);
    }

    public void OnRespawnButtonPressed()
    {
        ManagerOperations.instance.carAccounts.RepositionPlayerCar();
        respawnButton.SetActive(false);
    }

    /// <summary>
    /// Does nothing while the button is already visible. Otherwise it shows the button for 2 s
    /// using a fresh iterator.
    /// </summary>
    public void ShowRespawnButton()
    {
        if (respawnButton.activeSelf)
            return;

        respawnButtonCoroutine = RespawnButtonCoroutine();
        StartCoroutine(respawnButtonCoroutine);
    }

    public IEnumerator RespawnButtonCoroutine()
    {
        respawnButton.SetActive(true);
        respawnButtonEnabled = true;
        yield return new WaitForSeconds(2);
        respawnButton.SetActive(false);
        respawnButtonEnabled = false;
    }
}
