/*
 * Tutorial step that tells a text window to appear or to go away on Start. Each frame it then
 * checks whether the window reports it has finished, and once it has, the step advances with
 * GoNext and destroys itself.
 */
using UnityEngine;

public class TutorialWindowChecker : TutorialTransitionBase {
    [SerializeField]
    private TextWindowController controller;
    [SerializeField]
    WINDOW_EFFECT effectType = WINDOW_EFFECT.WINDOW_EFFECT_RETURN;

    enum WINDOW_EFFECT{
        WINDOW_EFFECT_APPEAR,       // 現れる
        WINDOW_EFFECT_RETURN,       // 削除される
    }

    void Start()
    {
        if( controller == null ) return;

        switch( effectType )
        {
            case WINDOW_EFFECT.WINDOW_EFFECT_APPEAR:
                controller.SetAppear();
                break;
            case WINDOW_EFFECT.WINDOW_EFFECT_RETURN:
                controller.SetReturn();
                break;
            default:
                return;
        }
    }

    void Update()
    {
        // フェードインが終わったらやること
        if( controller == null || controller.IsFinished() )
        {
            // A missing controller counts as finished, so the step advances on its first frame.
            GoNext();

            // 終わったら消える
            Destroy( this.gameObject );
        }
    }

}
