using UnityEngine;

/// <summary>
/// A tutorial step. The time buttons it names are greyed out while it runs; GoNext brings them back and
/// activates the next step. After the last step the tutorial is remembered as seen, so the title then opens
/// the stage menu.
/// </summary>
public class TutorialTransitionBase : TutorialUIControllerBase {

    [SerializeField]
    private GameObject nextStep;
    [SerializeField]
    private bool greyReverse;
    [SerializeField]
    private bool greyStop;
    [SerializeField]
    private bool greyForward;

    void Awake()
    {
        // The buttons are looked up once, when the step wakes, so their kept handlers stay until GoNext.
        base.Start();

        if( greyReverse ) DeactivateReverseButton();
        if( greyStop ) DeactivateStopButton();
        if( greyForward ) DeactivateForwardButton();
    }

    /// <summary>
    /// Looking the buttons up again would drop the handlers kept in Awake.
    /// </summary>
    public override void Start()
    {
    }

    protected void GoNext()
    {
        if( greyReverse ) ActivateReverseButton();
        if( greyStop ) ActivateStopButton();
        if( greyForward ) ActivateForwardButton();

        if( nextStep != null )
        {
            nextStep.SetActive( true );
            return;
        }

        // 最後のステップ：チュートリアル終了
        PlayerDataUtil.SetTutorialFlag( 1 );
    }
}
