/*
 * Handles the stage UI's time controls, pause and navigation. Keyboard keys in Update and the UI
 * buttons call the same Start/Finish pairs. Each Start sets the TimelineManager status to REVERSE,
 * STOP or FORWARD, shows the pressed sprite, plays the background frame effect and sets static
 * flags on the stage object controllers. Each Finish restores NORMAL only if that mode is still
 * current. The unpressed sprites are captured in Awake so they can be put back. Other handlers
 * reload the stage, open stage select or the next stage, share a result, and play sounds through
 * one AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using Beltelio.ObteBex.TimeAdventure;

public class UIButton : MonoBehaviour
{
    [SerializeField]
    private KeyCode reverseKey = KeyCode.Z;

    [SerializeField]
    private KeyCode pauseKey = KeyCode.X;

    [SerializeField]
    private KeyCode skipKey = KeyCode.C;

    [SerializeField]
    private KeyCode resetKey = KeyCode.R;

	/// <summary>
	/// Cached TimelineManager; every time-control method reads or writes its status.
	/// </summary>
	private TimelineManager timeMgr;
    /// <summary>
    /// True while the camera is being dragged, as reported by UICameraController;
    /// IsEnabledTimeControl refuses every time control while it is set.
    /// </summary>
    private bool isCameraMoving;

    [SerializeField]
    private Button reverseButton;

    [SerializeField]
    private Button pauseButton;

    [SerializeField]
    private Button skipButton;

    [SerializeField]
    private Image pushedReverseButton;

    [SerializeField]
    private Image pushedPauseButton;

    [SerializeField]
    private Image pushedSkipButton;

    [SerializeField]
    private AudioClip selectSE;

    [SerializeField]
    private AudioClip cancelSE;

    private AudioSource audioSource;

    /// <summary>
    /// Unpressed sprites, captured in Awake from the button images; each stays null when its button
    /// is not assigned, and ChangeButtonImage then skips it.
    /// </summary>
    private Sprite reverseButtonSprite;
    private Sprite pauseButtonSprite;
    private Sprite skipButtonSprite;

    private BGFrameFader bgFrameFader = null;
    /// <summary>
    /// Local copy of the game's pause state, refreshed after each Escape release.
    /// </summary>
    private bool isPaused;

    private UIAnimationController uiAnimationController; 

    /// <summary>
    /// Only DisableControllerButtonEvent changes this, to false; nothing here sets it back, so
    /// after that call the three Start methods do nothing.
    /// </summary>
    private bool isControllerButtonEnabled = true;

    [SerializeField]
    private MovieRecorder recorder;

	// Use this for initialization
	void Awake ()
	{
        // Must be fetched before StartPlay, which reads its status.
        timeMgr = TimelineManager.Instance;

        // Runs before the sprites below are captured, so its ChangeButtonImage calls receive null
        // sprites and change nothing; only the status reset takes effect.
        StartPlay();

        Canvas canvas = GetComponent<Canvas>();
        // Binds the canvas to the main camera so it renders and takes input through that camera.
        canvas.worldCamera = Camera.main;

        audioSource = GetComponent<AudioSource>();

        if (reverseButton != null)
        {
            reverseButtonSprite = reverseButton.image.sprite;
        }
        if (pauseButton != null)
        {
            pauseButtonSprite = pauseButton.image.sprite;
        }
        if (skipButton != null)
        {
            skipButtonSprite = skipButton.image.sprite;
        }

        uiAnimationController = GetComponent<UIAnimationController>();
        // GameObject.Find returns null when no active object has this name, and the GetComponent
        // call would then throw, so each stage scene needs a "BGFrameEffect" object.
        bgFrameFader = GameObject.Find("BGFrameEffect").GetComponent<BGFrameFader>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // At most one Start method runs per frame: reverse beats stop, and stop beats skip. The
        // key-up checks below are independent, so each Finish runs whenever its key is released.
        if (Input.GetKeyDown(reverseKey))
        {
            StartReverse();
        }
		else if (Input.GetKeyDown(pauseKey))
        {
            StartStop();
        }
		else if (Input.GetKeyDown(skipKey))
        {
            StartSkip();
        }

		if (Input.GetKeyUp(reverseKey))
        {
            FinishReverse();
        }
		if (Input.GetKeyUp(pauseKey))
        {
            FinishStop();
        }
		if (Input.GetKeyUp(skipKey))
        {
            FinishSkip();
        }
        if (Input.GetKeyDown(resetKey))
		{
			OnReset();
		}

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // After each press the local flag follows the game's pause state, so a pause refused
            // after the stage has ended does not set it; ResumeEnd is called at once, so the game
            // unpauses with no animation wait.
            if (isPaused)
            {
                uiAnimationController.ResumeStart();
                uiAnimationController.ResumeEnd();
            }
            else
            {
                uiAnimationController.Pause();
            }
            
            isPaused = GameManager.Instance.IsPausing();
        }
	}

    /// <summary>
    /// Returns without change when the button or the sprite is missing, so buttons may be left
    /// unassigned.
    /// </summary>
    private void ChangeButtonImage(Button button, Sprite sprite)
    {
        if (button == null || sprite == null)
        {
            return;
        }

        button.image.sprite = sprite;
    }

    public void OnReset()
    {
        PlaySelectSE();
        SingletonMonoBehaviour<FadeManager>.Instance.SetForceStageSelect(true);
        // Reloads the current scene through the fade, after setting FadeManager's
        // force-stage-select flag.
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(Application.loadedLevelName, FadeManager.DEFAULT_FADE_TIME);
    }

    public void StartPlay()
    {
        // No-op when already NORMAL, so the sprites are reset only on an actual change.
        if(timeMgr.GetStatus() == TimelineManager.TimeStatus.NORMAL)
        {
            return;
        }

        timeMgr.SetStatus(TimelineManager.TimeStatus.NORMAL);

        ChangeButtonImage(reverseButton, reverseButtonSprite);
        ChangeButtonImage(pauseButton, pauseButtonSprite);
        ChangeButtonImage(skipButton, skipButtonSprite);
    }

    public void StartReverse()
    {
        // Refused when already reversing, while the camera is dragged, or with nothing held; see
        // IsEnabledTimeControl.
        if (!IsEnabledTimeControl(TimelineManager.TimeStatus.REVERSE))
        {
            return;
        }

        if(!isControllerButtonEnabled)
        {
            return;
        }

        timeMgr.SetStatus(TimelineManager.TimeStatus.REVERSE);
        // The pressed look comes from the sprite of the pushedReverseButton Image, which is read
        // directly and so must be assigned.
        ChangeButtonImage(reverseButton, pushedReverseButton.sprite);

        bgFrameFader.PlayIfPossible();

        //全オブジェクトに対して逆再生通知
        BirdController.isReversed = true;
        BirdController2.isReversed = true;
        FishController.isReversed = true;
        lavaController.isReversed = true;
        RainController.isReversed = true;
        grassController.isReversed = true;
        waterfallController.isReversed = true;
        CrystallController.isReversed = true;
        treeController.isReversed = true;
    }
    public void FinishReverse()
    {
        // Leaves only the REVERSE status; if another mode has replaced it, the status is kept, but
        // the sprite and flags below are still reset.
        if(timeMgr.GetStatus() == TimelineManager.TimeStatus.REVERSE)
        {
            timeMgr.SetStatus(TimelineManager.TimeStatus.NORMAL);
        }

        ChangeButtonImage(reverseButton, reverseButtonSprite);

        //全オブジェクトに対して逆再生中止
        BirdController.isReversed = false;
        BirdController2.isReversed = false;
        FishController.isReversed = false;
        lavaController.isReversed = false;
        RainController.isReversed = false;
        grassController.isReversed = false;
        waterfallController.isReversed = false;
        CrystallController.isReversed = false;
        treeController.isReversed = false;
    }

    public void StartStop()
    {
        if(!IsEnabledTimeControl(TimelineManager.TimeStatus.STOP))
        {
            return;
        }

        if(!isControllerButtonEnabled)
        {
            return;
        }

        timeMgr.SetStatus(TimelineManager.TimeStatus.STOP);
        ChangeButtonImage(pauseButton, pushedPauseButton.sprite);

        bgFrameFader.PlayIfPossible();

        //全オブジェクトに対して同期停止通知
        BirdController.isStopping = true;
        BirdController2.isStopping = true;
        // These are the same stop flags that UIAnimationController.Pause sets, with
        // treeController.isStopped added here.
        FishController.isStopped = true;
        lavaController.isStopped = true;
        RainController.isStopped = true;
        grassController.isStopped = true;
        mushroomController.isStopped = true;
        waterfallController.isStopped = true;
        CrystallController.isStopped = true;
        treeController.isStopped = true;
    }
    public void FinishStop()
    {
        // As in FinishReverse, NORMAL is restored only if STOP is still the current status.
        if(timeMgr.GetStatus() == TimelineManager.TimeStatus.STOP)
        {
            timeMgr.SetStatus(TimelineManager.TimeStatus.NORMAL);
        }

        ChangeButtonImage(pauseButton, pauseButtonSprite);

        //全オブジェクトに対して同期停止中止
        BirdController.isStopping = false;
        BirdController2.isStopping = false;
        FishController.isStopped = false;
        lavaController.isStopped = false;
        RainController.isStopped = false;
        grassController.isStopped = false;
        mushroomController.isStopped = false;
        waterfallController.isStopped = false;
        CrystallController.isStopped = false;
        treeController.isStopped = false;
    }

    public void StartSkip()
    {
        if (!IsEnabledTimeControl(TimelineManager.TimeStatus.FORWARD))
        {
            return;
        }

        if (!isControllerButtonEnabled)
        {
            return;
        }

        timeMgr.SetStatus(TimelineManager.TimeStatus.FORWARD);
        ChangeButtonImage(skipButton, pushedSkipButton.sprite);

        bgFrameFader.PlayIfPossible();

        // Only the grass controller has a forward flag; no other controller is told about
        // skipping.
        grassController.isForward = true;
    }
    public void FinishSkip()
    {
        if(timeMgr.GetStatus() == TimelineManager.TimeStatus.FORWARD)
        {
            timeMgr.SetStatus(TimelineManager.TimeStatus.NORMAL);
        }

        ChangeButtonImage(skipButton, skipButtonSprite);

        grassController.isForward = false;
    }

    /// <summary>
    /// True only when the requested mode is not already current, the camera is not being dragged,
    /// and something is held at the moment of the call. Example: pressing Z while in REVERSE
    /// returns false at the first check.
    /// </summary>
    public bool IsEnabledTimeControl(TimelineManager.TimeStatus status)
    {
        if(timeMgr.GetStatus() == status)
        {
            return false;
        }

        if(isCameraMoving)
        {
            return false;
        }

        // Input.anyKey also counts mouse buttons; together the two tests refuse calls made while
        // nothing is held down.
        if (!Input.GetMouseButton(0) && !Input.anyKey)
        {
            return false;
        }


        return true;
    }

    public void OnStageSelect()
    {
        PlaySelectSE();
        SingletonMonoBehaviour<FadeManager>.Instance.SetForceStageSelect(true);
        // The scene name comes from GameManager; as in OnReset, the force-stage-select flag is set
        // first.
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(GameManager.Instance.GetStageSelectSceneName(), FadeManager.DEFAULT_FADE_TIME);
    }

    public void OnHintButtonPushed()
    {
        PlaySelectSE();
        ShowHintPanel();
    }

    public void OnNextStage()
    {
        PlaySelectSE();
        StageManager stageMgr = SingletonBase<StageManager>.Instance;
        // One past the current stage number; FadeManager receives it as both the next stage and
        // the selected stage.
        int nextStage = stageMgr.GetCurrentStage() + 1;
        FadeManager fadeMgr = SingletonMonoBehaviour<FadeManager>.Instance;

        fadeMgr.SetSelectedNextStage(nextStage);
        fadeMgr.SetSelectedStage(nextStage);

        // From the scene named "Stage4-7", the next step is the ending scene instead of another
        // stage.
        if(Application.loadedLevelName == "Stage4-7")
        {
            fadeMgr.LoadLevel("Ending", FadeManager.DEFAULT_FADE_TIME);
        }
        else
        {
            // Passes no scene name, so FadeManager decides which scene loads.
            fadeMgr.LoadLevel(null, FadeManager.DEFAULT_FADE_TIME);
        }
    }

    public void DisableControllerButtonEvent()
    {
        isControllerButtonEnabled = false;
    }

    public void OnTurn()
    {
        GameManager.Instance.FlipPlayer();
    }

    public void OnCameraMovingStart()
    {
        isCameraMoving = true;
    }

    public void OnCameraMovingEnd()
    {
        isCameraMoving = false;
    }

    public void OnShare()
    {
        PlaySelectSE();

        // A recorder that is assigned and has finished recording shows its own sharing dialog;
        // otherwise SocialConnector gets the score text, the store link and a null image path.
        if (recorder != null && recorder.IsRecordingFinished())
        {
            recorder.ShowSharingModal();
        }
        else
        {
            SocialConnector.Share(GetShareText(), GetShareURL(), GetShareImagePath());
        }
    }

    private string GetShareText()
    {
        StageData data = StageManager.Instance.GetCurrentStageData();
        // For stageID 3 and score 1200, this gives "TIME ADVENTURE STAGE 3 CLEARED! SCORE:1200".
        return string.Format("TIME ADVENTURE STAGE {0} CLEARED! SCORE:{1}", data.stageID, data.GetScore());
    }

    private string GetShareURL()
    {
        return "https://play.google.com/store/apps/details?id=com.example.timeadventure";
    }

    private string GetShareImagePath()
    {
        return null;
    }

    private void PlaySE(AudioClip clip)
    {
        if (audioSource == null)
        {
            return;
        }

        // The clip is swapped only when it differs. Play then restarts the source, so a quick
        // second press cuts off the first sound.
        if (audioSource.clip != clip)
        {
            audioSource.clip = clip;
        }
        audioSource.Play();
    }

    public void PlaySelectSE()
    {
        PlaySE(selectSE);
    }

    public void PlayCancelSE()
    {
        PlaySE(cancelSE);
    }

    private void ShowHintPanel()
    {
        // Needs a UIAnimationController on this GameObject, which Awake looks up.
        uiAnimationController.ShowHintPanel();
    }
}
