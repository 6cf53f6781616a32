/*
 * Handlers for the tutorial's time-control buttons. Each Start call switches the shared
 * TimelineManager status to REVERSE, STOP or FORWARD, swaps the button to its pushed sprite and
 * sets static flags on the scene's controller classes. The matching Finish call clears those flags
 * and restores the sprite. Starts are gated by IsEnabledTimeControl, and a Finish returns the
 * status to NORMAL only if it is still its own, so ending one control does not cancel another that
 * took over.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIButton : MonoBehaviour {

    private TimelineManager		timeMgr;

    [SerializeField]
    private Button		        targetButton;
    [SerializeField]
    private Sprite		        pushedButton;

    private Sprite		        buttonSprite;

    private BGFrameFader        bgFrameFader;

    void Awake()
    {
        timeMgr = SingletonBase<TimelineManager>.Instance;

        if ( targetButton != null )
        {
            // Remembers the button's own sprite so StartPlay and the Finish handlers can restore
            // it.
            buttonSprite = targetButton.image.sprite;
        }

        // The scene must contain an object named "BGFrameEffect" with a BGFrameFader, or Awake
        // throws.
        bgFrameFader = GameObject.Find( "BGFrameEffect" ).GetComponent<BGFrameFader>();
    }

    void ChangeButtonImage( Button button, Sprite sprite )
    {
        // Either argument may be left unassigned in the inspector; the image is then left alone.
        if( button == null || sprite == null )
        {
            return;
        }
        button.image.sprite = sprite;
    }

    public void StartPlay()
    {
        // Nothing changes when the status is already NORMAL. Unlike the Finish handlers, StartPlay
        // leaves the controller flags as they are.
        if (timeMgr.GetStatus() == TimelineManager.TimeStatus.NORMAL)
        {
            return;
        }
        // 押したボタンを通常へ戻す
        timeMgr.SetStatus(TimelineManager.TimeStatus.NORMAL);
        ChangeButtonImage( targetButton, buttonSprite );
    }

    public void StartReverse()
    {
        // 今が巻き戻し中なら
        if (!IsEnabledTimeControl(TimelineManager.TimeStatus.REVERSE))
        {
            return;
        }

        timeMgr.SetStatus( TimelineManager.TimeStatus.REVERSE );
        ChangeButtonImage( targetButton, pushedButton );

        BirdController.isReversed = true;
        BirdController2.isReversed = true;
        FishController.isReversed = true;
        lavaController.isReversed = true;
        RainController.isReversed = true;
        grassController.isReversed = true;
        waterfallController.isReversed = true;
    }

    public void FinishReverse()
    {
        if( timeMgr.GetStatus() == TimelineManager.TimeStatus.REVERSE ) 
        {
            timeMgr.SetStatus( TimelineManager.TimeStatus.NORMAL );
        }

        // The sprite and flags are reset even when a different status is current.
        ChangeButtonImage( targetButton, buttonSprite );

        BirdController.isReversed = false;
        BirdController2.isReversed = false;
        FishController.isReversed = false;
        lavaController.isReversed = false;
        RainController.isReversed = false;
        grassController.isReversed = false;
        waterfallController.isReversed = false;
    }

    public void StartStop()
    {
        if ( !IsEnabledTimeControl( TimelineManager.TimeStatus.STOP ) )
        {
            return;
        }

        timeMgr.SetStatus( TimelineManager.TimeStatus.STOP );
        ChangeButtonImage( targetButton, pushedButton );

        bgFrameFader.PlayIfPossible();

        BirdController.isStopping = true;
        BirdController2.isStopping = true;
        FishController.isStopped = true;
        lavaController.isStopped = true;
        RainController.isStopped = true;
        grassController.isStopped = true;
        mushroomController.isStopped = true;
        waterfallController.isStopped = true;
    }

    public void FinishStop()
    {
        if( timeMgr.GetStatus() == TimelineManager.TimeStatus.STOP )
        {
            timeMgr.SetStatus( TimelineManager.TimeStatus.NORMAL );
        }

        ChangeButtonImage( targetButton, buttonSprite );

        BirdController.isStopping = false;
        BirdController2.isStopping = false;
        FishController.isStopped = false;
        lavaController.isStopped = false;
        RainController.isStopped = false;
        grassController.isStopped = false;
        mushroomController.isStopped = false;
        waterfallController.isStopped = false;
    }

    public void StartSkip()
    {
        if (!IsEnabledTimeControl(TimelineManager.TimeStatus.FORWARD))
        {
            return;
        }

        timeMgr.SetStatus( TimelineManager.TimeStatus.FORWARD );
        ChangeButtonImage( targetButton, pushedButton );
        // Skipping sets only the grass controller's forward flag.
        grassController.isForward = true;
    }

    public void FinishSkip()
    {
        if( timeMgr.GetStatus() == TimelineManager.TimeStatus.FORWARD )
        {
            timeMgr.SetStatus( TimelineManager.TimeStatus.NORMAL );
        }

        ChangeButtonImage( targetButton, buttonSprite );

        grassController.isForward = false;
    }

    public bool IsEnabledTimeControl(TimelineManager.TimeStatus status)
    {
        // A control starts only if it is not already active and the primary mouse button or a key
        // is held right now, so a call made while nothing is pressed is ignored.
        if (timeMgr.GetStatus() == status) return false;
        else if (!Input.GetMouseButton(0) && !Input.anyKey) return false;
        else return true;
    }
}
