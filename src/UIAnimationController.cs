/*
 * Drives the in-stage UI Animator from game state and from button calls. Update watches the
 * GameManager every frame and fires the stage-clear or game-over trigger once, then stops
 * checking. Pause and ResumeStart set and clear the static stop flags on the stage's object
 * controllers together with the Animator's pause bool. The GameManager's pausing flag is set by
 * Pause but cleared only by ResumeEnd, so a full resume needs both calls. The in-stage hint
 * methods also pause the game and record the state in a static flag that UIHintPanel reads.
 */
using UnityEngine;

public class UIAnimationController : MonoBehaviour
{
    private const string KEY_PAUSE = "IsPaused";
    private const string KEY_STAGE_CLEAR = "StageClear";
    private const string KEY_GAME_OVER = "GameOver";

    private GameManager gameMgr;
    private Animator animator;
    /// <summary>
    /// True until one of the end triggers fires; after that Update does nothing, so each trigger
    /// fires at most once per instance.
    /// </summary>
    private bool isPlaying;

    private UIButton uiButton;

    /// <summary>
    /// Static, so it is shared with UIHintPanel and outlives this instance; ShowHintPanelInStage
    /// sets it and HideHintPanel2 clears it.
    /// </summary>
    public static bool isShowingHintInStage = false;

    private void Awake()
    {
        gameMgr = GameManager.Instance;
        animator = GetComponent<Animator>();
        isPlaying = true;
        uiButton = GetComponent<UIButton>();
    }

    private void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        // Stage clear also waits for the clear text to be shown; it is tested first, so if both
        // states hold, the clear animation is the one that plays.
        if (gameMgr.IsStageCleared() && gameMgr.IsClearedTextShown())
        {
            animator.SetTrigger(KEY_STAGE_CLEAR);
            isPlaying = false;
        }
        else if (gameMgr.IsGameOvered())
        {
            animator.SetTrigger(KEY_GAME_OVER);
            isPlaying = false;
        }
    }

    public void Pause()
    {
        // Does nothing while already paused, or once the stage is over or cleared.
        if (gameMgr.IsPausing() || gameMgr.IsGameOvered() || gameMgr.IsStageCleared())
        {
            return;
        }


        if (uiButton != null)
        {
            uiButton.PlaySelectSE();
        }

        BirdController.isStopping = true;
        BirdController2.isStopping = true;
        FishController.isStopped = true;
        lavaController.isStopped = true;
        RainController.isStopped = true;
        grassController.isStopped = true;
        mushroomController.isStopped = true;
        waterfallController.isStopped = true;
        CrystallController.isStopped = true;
        animator.SetBool(KEY_PAUSE, true);
        // Only ResumeEnd sets this back to false; ResumeStart leaves the game paused.
        gameMgr.SetPausing(true);
    }
    public void ResumeStart()
    {
        if (uiButton != null)
        {
            uiButton.PlaySelectSE();
        }

        animator.SetBool(KEY_PAUSE, false);
        BirdController.isStopping = false;
        BirdController2.isStopping = false;
        FishController.isStopped = false;
        lavaController.isStopped = false;
        RainController.isStopped = false;
        grassController.isStopped = false;
        mushroomController.isStopped = false;
        waterfallController.isStopped = false;
        CrystallController.isStopped = false;
    }
    public void ResumeEnd()
    {
        gameMgr.SetPausing(false);
    }
    public void ShowHintPanel() 
    {
        animator.SetBool("ShowHint", true);
    }

    public void HideHintPanel()
    {
        animator.SetBool("ShowHint", false);
    }
    public void HideHintPanel2()
    {
        isShowingHintInStage = false;
        animator.SetBool("ShowHintInStage", false);
        gameMgr.SetPausing(false);
    }
    public void ShowHintPanelInStage()
    {
        isShowingHintInStage = true;
        uiButton.PlaySelectSE();
        // Pauses the game before showing the panel; HideHintPanel2 unpauses it.
        gameMgr.SetPausing(true);
        animator.SetBool("ShowHintInStage", true);
        // Sets both bools, so the general hint panel state is raised along with the in-stage one.
        animator.SetBool("ShowHint", true);
    }
}
