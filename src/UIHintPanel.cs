/*
 * Handles the hint panel's buttons. Its UIAnimationController is found on the parent. The three
 * hint buttons are made interactable from HintManager at Start and again after the earn-point
 * button is pressed. A hint button sets hint flags in HintManager, plays this object's AudioSource
 * and requests a video ad. Closing goes through HideHintPanel, which uses the in-stage close when
 * UIAnimationController's static flag shows the panel was opened from the stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Beltelio.ObteBex.TimeAdventure;
using Beltelio.ObteBex;


public class UIHintPanel : MonoBehaviour
{
    private UIAnimationController uiAnimationController;
    /// <summary>
    /// Static, so once hint 1 is used it stays set across scenes; nothing here clears it.
    /// </summary>
    public static bool isHintUsed = false;

    private void Awake()
    {
        uiAnimationController = transform.parent.GetComponent<UIAnimationController>();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        ChangeHintButtonPhase();
    }

    public void OnEarnPointPushed()
    {
        PlayPushedSE();

        // Refreshes the button states before the ad is requested, reading HintManager as it stands
        // at that moment.
        ChangeHintButtonPhase();

        HintManager.Instance.ShowVideoAd();
    }

    public void OnHint1Pushed()
    {
        isHintUsed = true;
        HintManager.Instance.SetHint1ForStage ();
        // Hint 1 sets the first and second hint flags together.
        HintManager.Instance.SetHint2ForStage ();
        PlayPushedSE();

        HintManager.Instance.ShowVideoAd();
    }

    public void OnHint2Pushed()
    {
        HintManager.Instance.SetHint3ForStage ();
        PlayPushedSE();

        HintManager.Instance.ShowVideoAd2();
    }

    public void OnHint3Pushed()
    {
        HintManager.Instance.SetHint3ForStage ();
        PlayPushedSE();

        HintManager.Instance.ShowVideoAd();
    }

    public void OnReturnPushed()
    {
        HideHintPanel();
    }

    private void ChangeHintButtonPhase()
    {
        // Expects the child path Layout/Buttons/Hint1..Hint3; FindChild returns null for a missing
        // name, and the calls that follow would then throw.
        Transform buttons = transform.FindChild("Layout").FindChild ("Buttons");

        Button hint1Button = buttons.FindChild("Hint1").GetComponent<Button>();
        Button hint2Button = buttons.FindChild("Hint2").GetComponent<Button>();
        Button hint3Button = buttons.FindChild("Hint3").GetComponent<Button>();

        hint1Button.interactable = HintManager.Instance.CanShowHint1();
        hint2Button.interactable = HintManager.Instance.CanShowHint2();
        hint3Button.interactable = HintManager.Instance.CanShowHint3();
    }

    private void HideHintPanel()
    {
        if (UIAnimationController.isShowingHintInStage)
        {
            uiAnimationController.HideHintPanel2();
        }
        else
        {
            uiAnimationController.HideHintPanel();
        }

    }

    private void PlayPushedSE()
    {
        // Needs an AudioSource on this GameObject, which is looked up on every press.
        GetComponent<AudioSource>().Play();
    }

}
