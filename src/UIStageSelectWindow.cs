/*
 * Runs the stage-select screen's detail window and related controls. Awake shows a new-stage
 * notice once, using two static flags. Start reopens the window in its finished state for a stage
 * number handed back by FadeManager. AppearWindow fills the title, score and stars, fixes the
 * camera and records the selected stage; HideWindow clears it, and OnStartStage loads that stage.
 * Two button handlers step through an enum toward unlocking every stage, and ShowAchievement opens
 * the achievements screen, signing in through Play Games first when needed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Beltelio.ObteBex.TimeAdventure;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class UIStageSelectWindow : MonoBehaviour
{
    [SerializeField]
    private AudioClip selectSE;

    [SerializeField]
    private AudioClip cancelSE;

    [SerializeField]
    private AudioClip tutorialFlagResetSE;

	[SerializeField]
	private Text title;

	[SerializeField]
	private Text score;

	[SerializeField]
	private List<GameObject> starList;

    private Animator anim;
    private AudioSource audioSource;

    /// <summary>
    /// Non-null exactly while the window is open; AppearWindow ignores calls while it is set, so an
    /// open window cannot be replaced by another stage.
    /// </summary>
    private StageData selectedStage;

    private ControlCamera controlCamera;
    /// <summary>
    /// Set and cleared together with selectedStage; Escape uses it to choose between closing the
    /// window and leaving for the title.
    /// </summary>
    private bool isWindowAppeared;

    public static bool isUnlocked = false;


    /// <summary>
    /// newStageOpened requests the notice and newStageHasOpened records that it was shown; both are
    /// static, so the notice appears at most once while the app runs.
    /// </summary>
    public static bool newStageOpened = false;
    public static bool newStageHasOpened = false;

    private DEBUG_COMMAND_STEP step = DEBUG_COMMAND_STEP.STEP_1;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        controlCamera = Camera.main.GetComponent<ControlCamera>();

        // The notice stays hidden unless a new stage was opened and the notice has not been shown
        // yet.
        if (!newStageOpened || newStageHasOpened)
            gameObject.transform.FindChild ("NewStageInfo").gameObject.SetActive (false);

        if (newStageOpened && !newStageHasOpened) {
            gameObject.transform.FindChild ("NewStageInfo").gameObject.SetActive (true);
            // Sets a fixed Japanese notice text, whatever the device language is.
            gameObject.transform.FindChild ("NewStageInfo").GetComponent<Text>().text = "新しいステージが開放されました";
            newStageOpened = false;
            newStageHasOpened = true;
        }
    }

    private void Start()
    {
        SingletonMonoBehaviour<HintManager>.Instance.UnsetHintFlag();

        FadeManager fadeMgr = SingletonMonoBehaviour<FadeManager>.Instance;

        // Zero means no stage was handed over, so the window stays closed.
        int selectedStageNumber = fadeMgr.GetAndResetSelectedNextStage();
        if (selectedStageNumber == 0)
        {
            return;
        }

        StageData selectedStageData = StageManager.Instance.GetStageDataFromStageNumber(selectedStageNumber);

        if (selectedStageData == null)
        {
            return;
        }

        // Passing true selects the WindowInFinish trigger instead of WindowIn.
        AppearWindow(selectedStageData, true);
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (isWindowAppeared)
            {
                OnHideWindow();
            }
            else
            {
                SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", FadeManager.DEFAULT_FADE_TIME);
            }
        }
    }

    public void AppearWindow(StageData stage, bool set_finish = false)
    {
        // Ignored without an Animator or a stage, or while a stage is already selected.
        if (anim == null || stage == null || selectedStage != null)
        {
            return;
        }
        
        if (title != null) {
            title.text = "STAGE " + stage.stageID.ToString ();
        }
        
        if (score != null) 
        {
            score.text = stage.GetScore ().ToString ();
        }
        
        // Stars update only when there are exactly three entries. With a star count of 2, entries
        // 0 and 1 are shown and entry 2 is hidden.
        if (starList != null && starList.Count == 3)
        {
            int starCount = stage.GetStarCount ();
            for(int i = 0; i < 3; i++)
            {
                starList[i].SetActive (i < starCount);
            }
        }
        if (!set_finish) 
        {
            anim.SetTrigger ("WindowIn");
        }
        else 
        {
            anim.SetTrigger ("WindowInFinish");       
        }
        if (controlCamera != null)
        {
            controlCamera.SetFixCamera(true);
        }
        
        selectedStage = stage;
        isWindowAppeared = true;
    }

    private void HideWindow()
    {
        if (anim == null)
        {
            return;
        }

        anim.SetTrigger("WindowOut");

        // カメラ制御
        if (controlCamera != null)
        {
            controlCamera.SetFixCamera(false);
        }

        selectedStage = null;
        isWindowAppeared = false;
    }

    public bool IsWindowActive()
    {
        return selectedStage != null;
    }

    public void OnStartStage()
    {
        PlaySelectSE();

        // Reads selectedStage, which is null while the window is closed, so this must be called
        // from the open window.
        SingletonBase<StageManager>.Instance.SetStage(selectedStage.stageID);
        string sceneName = SingletonBase<StageManager>.Instance.GetCurrentStageSceneName();

        FadeManager fadeMgr = SingletonMonoBehaviour<FadeManager>.Instance;
        // Sets FadeManager's show-stage flag, which UIStageIntro checks in Awake of the loaded
        // stage.
        fadeMgr.SetShowStage();
        fadeMgr.LoadLevel(sceneName, FadeManager.DEFAULT_FADE_TIME);
    }

    public void OnHideWindow()
    {
        PlayCancelSE();
        HideWindow();
    }

    private void PlaySE(AudioClip clip)
    {
        if (audioSource == null)
        {
            return;
        }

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

    /// <summary>
    /// Left-button part of the step sequence: L L L R R R, or R L R L R L; any unexpected press
    /// returns it to STEP_1.
    /// </summary>
    public void OnPushButtonL()
    {
        switch(step)
        {
            case DEBUG_COMMAND_STEP.STEP_1:
                step = DEBUG_COMMAND_STEP.STEP_2;
                break;
            case DEBUG_COMMAND_STEP.STEP_2:
                step = DEBUG_COMMAND_STEP.STEP_3;
                break;
            case DEBUG_COMMAND_STEP.STEP_3:
                step = DEBUG_COMMAND_STEP.STEP_4;
                break;
            case DEBUG_COMMAND_STEP.STEP_R2:
                step = DEBUG_COMMAND_STEP.STEP_R3;
                break;
            case DEBUG_COMMAND_STEP.STEP_R4:
                step = DEBUG_COMMAND_STEP.STEP_R5;
                break;
            // Sixth press of R L R L R L.
            case DEBUG_COMMAND_STEP.STEP_R6:
                UnlockAllStages();
                break;
            // Covers STEP_4 to STEP_6, STEP_R3 and STEP_R5. An L after L L L resets to STEP_1 and
            // does not count as a new first L.
            default:
                step = DEBUG_COMMAND_STEP.STEP_1;
                break;
        }
    }
    /// <summary>
    /// Right-button part of the step sequence; any unexpected press returns it to STEP_1.
    /// </summary>
    public void OnPushButtonR()
    {
        switch(step)
        {
            case DEBUG_COMMAND_STEP.STEP_1:
                step = DEBUG_COMMAND_STEP.STEP_R2;
                break;
            case DEBUG_COMMAND_STEP.STEP_4:
                step = DEBUG_COMMAND_STEP.STEP_5;
                break;
            case DEBUG_COMMAND_STEP.STEP_5:
                step = DEBUG_COMMAND_STEP.STEP_6;
                break;
            // Sixth press of L L L R R R.
            case DEBUG_COMMAND_STEP.STEP_6:
                UnlockAllStages();
                break;
            case DEBUG_COMMAND_STEP.STEP_R3:
                step = DEBUG_COMMAND_STEP.STEP_R4;
                break;
            case DEBUG_COMMAND_STEP.STEP_R5:
                step = DEBUG_COMMAND_STEP.STEP_R6;
                break;
            // A wrong R resets to STEP_1 and does not count as the first R of the alternating
            // sequence.
            default:
                step = DEBUG_COMMAND_STEP.STEP_1;
                break;
        }
    }

    private void UnlockAllStages()
    {
        // The last step of either sequence unlocks every stage, moves the "End" ground 26 units to
        // the right and reloads the scene.
        UIStageSelectWindow.isUnlocked = true;

        var grounds = GameObject.Find("Grounds");
        grounds.transform.Find ("End").position = new Vector3(grounds.transform.Find ("End").position.x + 26f,
                                                              grounds.transform.Find ("End").position.y,
                                                              grounds.transform.Find ("End").position.z );
        
        // Opens all stages in StageManager; the reload below then shows the unlocked state.
        SingletonBase<StageManager>.Instance.OpenAllStage();
        
        PlaySelectSE();
        // Passes no scene name, so FadeManager decides which scene loads, as in
        // UIButton.OnNextStage.
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(null, FadeManager.DEFAULT_FADE_TIME);
    }


    public void ShowAchievement(){
        Debug.Log ("show it");
        // Already signed in: the achievements UI opens directly.
        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            // ユーザが認証していなかった場合は認証を試みる
            
            // PlayGamesClientConfigurationが進化したけど、変数がなかったので、そのままSigninできるように
            PlayGamesClientConfiguration clientConfiguration = new PlayGamesClientConfiguration.Builder ().Build ();
            // Initializes Play Games with a default configuration, and Activate makes it the
            // Social platform before authentication.
            PlayGamesPlatform.InitializeInstance (clientConfiguration);
            PlayGamesPlatform.Activate ();

            // Authentication is asynchronous; the UI opens in the callback only on success, and a
            // failure does nothing.
            Social.localUser.Authenticate((bool result) => {
                if (result) {
                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    /// <summary>
    /// STEP_1 to STEP_6 track L L L R R R, and STEP_R2 to STEP_R6 track R L R L R L; both sequences
    /// share STEP_1.
    /// </summary>
    private enum DEBUG_COMMAND_STEP
    {
        STEP_1,
        STEP_2,
        STEP_3,
        STEP_4,
        STEP_5,
        STEP_6,
        STEP_R2,
        STEP_R3,
        STEP_R4,
        STEP_R5,
        STEP_R6,
    }
}
