/*
 * Drives a return-to-title button. Its child Text pulses between full and 0.7 brightness in a
 * looping iTween. The text shrinks to 93% while the mouse is held over a collider named
 * "TapToStartButton", and OnPushed fades to the "Title" scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class ReturnToTitleButton : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = transform.FindChild("Text").GetComponent<Text>();
        TintText();
    }

    void Update()
    {
        if ( Input.GetMouseButton( 0 ) )
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            Collider2D col = Physics2D.OverlapPoint( pos );

            if(col)
            {
                GameObject target = col.transform.gameObject;
                if( target.name == "TapToStartButton" )
                {
                    // The text stays shrunk only while the press stays on that collider; releasing
                    // the button restores full size.
                    text.rectTransform.localScale = new Vector3( 0.93f, 0.93f, 1f );
                }
            }
        }
        else
        {
            text.rectTransform.localScale = new Vector3( 1f, 1f, 1f );
        }
    }

    void TintText()
    {
        iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0.7f, "time", 0.8f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear, "onUpdate", "OnUpdateText" ) );
    }

    public void OnPushed()
    {
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel( "Title", FadeManager.DEFAULT_FADE_TIME );
    }

    void OnUpdateText( float value )
    {

        // The tween value goes into all four channels, so the text both darkens and fades.
        text.color = new Color( value, value, value, value );
    }
}
