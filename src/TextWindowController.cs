using UnityEngine;

/// <summary>
/// Tutorial text window: it appears or goes back over effectTime seconds, and IsFinished tells when that is
/// done. A window that has gone back is hidden.
/// </summary>
public class TextWindowController : MonoBehaviour {
    [SerializeField]
    private float effectTime = 0.5f;
    private float pastTime;
    private bool isReturning;
    private bool isFinished = true;

    public void SetAppear()
    {
        gameObject.SetActive( true );
        StartEffect( false );
    }

    public void SetReturn()
    {
        StartEffect( true );
    }

    public bool IsFinished()
    {
        return isFinished;
    }

    void StartEffect( bool returning )
    {
        isReturning = returning;
        pastTime = 0f;
        isFinished = false;
    }

    void Update()
    {
        if( isFinished ) return;

        pastTime += Time.deltaTime;
        float rate = Mathf.Clamp01( pastTime / effectTime );
        float scale = isReturning ? 1f - rate : rate;
        transform.localScale = new Vector3( scale, scale, 1f );

        if( rate < 1f ) return;

        isFinished = true;
        if( isReturning )
        {
            gameObject.SetActive( false );
        }
    }
}
