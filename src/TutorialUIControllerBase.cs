/*
 * Base for tutorial steps that lock and unlock the reverse, stop and forward buttons. Start finds
 * the buttons under UICanvas/Controller/Panel/Buttons and creates the saved-event map only when
 * every object along that path is found. Deactivating a button moves its EventTrigger entries into
 * the map and grays its image. Activating puts the saved entries back and restores white.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialUIControllerBase : MonoBehaviour {

    protected GameObject controller;
    protected GameObject btnReverse;
    protected GameObject btnStop;
    protected GameObject btnForward;

    /// <summary>
    /// Holds each disabled button's trigger entries. It stays null if Start returned early, so the
    /// Activate and Deactivate helpers need Start to have run to the end, including in subclasses
    /// that override it.
    /// </summary>
    Dictionary<GameObject, List<EventTrigger.Entry>> eventMap = null;

    public virtual void Start()
    {
        // Controllerの子オブジェクトを全て取得
        GameObject canvas = GameObject.Find("UICanvas");
        if( canvas == null ) return;

        Transform targetTransform = canvas.transform.FindChild("Controller");
        if(targetTransform == null )
        {
            Debug.Log("Controller Not Found");
            return;
        }
        controller = targetTransform.gameObject;

        Transform panelTrans = targetTransform.FindChild("Panel");
        if(panelTrans == null )
        {
            return;
        }

        Transform buttonsTrans = panelTrans.FindChild("Buttons");
        if( buttonsTrans == null )
        {
            return;
        }

        Transform reverseTrans = buttonsTrans.FindChild("ReverseButton");
        if( reverseTrans == null )
        {
            return;
        }
        btnReverse = reverseTrans.gameObject;

        Transform stopTrans = buttonsTrans.FindChild("StopButton");
        if( stopTrans == null )
        {
            return;
        }
        btnStop = stopTrans.gameObject;

        Transform forwardTrans = buttonsTrans.FindChild("ForwardButton");
        if( forwardTrans == null )
        {
            Debug.Log("ForwardButton Not Found");
            return;
        }

        btnForward = forwardTrans.gameObject;
        eventMap = new Dictionary<GameObject, List<EventTrigger.Entry> >();
    }

    /// <summary>
    /// 巻き戻しボタンを無効化する
    /// </summary>
    protected void DeactivateReverseButton()
    {
        DeactivateButton( btnReverse );
    }

    /// <summary>
    /// 停止ボタンを無効化する
    /// </summary>
    protected void DeactivateStopButton()
    {
        DeactivateButton( btnStop );
    }

    /// <summary>
    /// 早送りボタンを無効
    /// </summary>
    protected void DeactivateForwardButton()
    {
        DeactivateButton( btnForward );
    }

    protected void ActivateReverseButton()
    {
        ActivateButton( btnReverse );
    }

    protected void ActivateStopButton()
    {
        ActivateButton( btnStop );
    }

    protected void ActivateForwardButton()
    {
        ActivateButton( btnForward );
    }

    private void DeactivateButton( GameObject btn )
    {
        EventTrigger eventTrigger = btn.GetComponent<EventTrigger>();
        if( eventTrigger != null && eventTrigger.delegates != null )
        {
            // 一時避難
            eventMap[btn] = eventTrigger.delegates;
            // With an empty list the trigger has nothing to fire until ActivateButton restores it.
            // A second deactivation finds the list null and keeps the saved one instead of
            // overwriting it.
            eventTrigger.delegates = null;
        }
        else
        {
            Debug.Log("EventTrigger Not Found");
        }
        Image image = btn.GetComponent<Image>();
        if( image != null )
        {
            // The same gray on the three color channels marks the button as disabled.
            image.color = new Color( 0.41f, 0.41f, 0.41f, 1.0f );
        }
    }

    private void ActivateButton( GameObject btn )
    {
        EventTrigger eventTrigger = btn.GetComponent<EventTrigger>();
        List<EventTrigger.Entry> entry = null;

        // Entries are restored only when the trigger is empty and a list was saved, so activating
        // a button that was never deactivated keeps its entries. The saved list stays in the map,
        // and the next deactivation replaces it.
        if( eventTrigger != null && eventTrigger.delegates == null && eventMap.TryGetValue( btn, out entry) )
        {
            eventTrigger.delegates = entry;
        }
        else
        {
            Debug.Log("EventTrigger Not Found");
        }
        Image image = btn.GetComponent<Image>();
        if( image != null )
        {
            // Plain white returns the image to its untinted look.
            image.color = new Color( 1f, 1f, 1f, 1.0f );
        }
    }
}
