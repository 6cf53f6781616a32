/*
 * Tutorial step that waits waitTime seconds of scaled frame time. It then sets the game's pause
 * state to pauseFlag, advances with GoNext and destroys its own object.
 */
using UnityEngine;

public class TutorialWait : TutorialTransitionBase {
    [SerializeField]
    private float waitTime;
    private float pastTime;
    [SerializeField]
    private bool pauseFlag = true;

    void Update()
    {
        pastTime += Time.deltaTime;

        // 待ち時間に到達したらイベント開始
        if( pastTime >= waitTime )
        {
            StartEvent();
        }
    }

    void StartEvent()
    {
        SetPause( pauseFlag );
        GoNext();
        Destroy( this.gameObject );
    }

    void SetPause( bool flag )
    {
        GameManager.Instance.SetPausing( flag );
    }
}
