/*
 * Runs the stage-clear result sequence. ExecuteScoreCountEffect reads the score and remaining time
 * from the sibling UITimeGauge, then tweens that time down to zero over two seconds. During the
 * tween the score text counts, the gauge drains, and stars pop in as the falling time crosses each
 * star time. When the tween completes, OnEffectFinished writes the exact score, shows the record
 * banner on a high score and enables the result buttons that Start disabled. A two-finger touch
 * during the count jumps straight to that end state, and achievements are reported once when the
 * count begins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class ScoreCountEffect : MonoBehaviour {
    [SerializeField]
    Text scoreText;
    [SerializeField]
    Image newRecord;
    [SerializeField]
    List<GameObject> starList;
    [SerializeField]
    MovieRecorder recorder;

    UITimeGauge gauge;
    StageData stageData;
    int score;
    /// <summary>
    /// Gauge time seen on the previous tween update; together with the current time it bounds the
    /// span in which star times are checked.
    /// </summary>
    float lastGaugeT;
    /// <summary>
    /// Number of stars revealed so far; it also picks which starList entry and which OnUpdateStar
    /// methods the next reveal uses.
    /// </summary>
    int starCount;
    /// <summary>
    /// Set when the count starts; fast-forward is refused before that.
    /// </summary>
    bool isPlayingEffect;
    bool isFastForwarded;
    Button buttonNextStage; //Nextボタン
    Button buttonRetry;     //Retryボタン
    Button buttonShare;     //Shareボタン

    public AudioClip starSE;
    public AudioClip scoreSE;

    /// <summary>
    /// Maps achievement keys to the IDs passed to Social.ReportProgress; looking up a key that is
    /// not listed throws KeyNotFoundException.
    /// </summary>
    static Dictionary<string, string> stageToIDWFS = new Dictionary<string, string> {
        { "completeStage5", "SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_5" },
        { "completeStage12", "SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_12" },
        { "completeStage19", "SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_19" },
        { "completeStage26", "SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_26" },
        { "completeStage33", "SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_33" },
        { "completeStageAll", "SAMPLE_ACHIEVEMENT_ID_COMPLETE_STAGE_ALL" },      // 「ステージ全クリ」← complete all stages
        { "collectStarAllNormal", "SAMPLE_ACHIEVEMENT_ID_COLLECT_STAR_ALL_NORMAL" },  // 「★全部とる！」← get all the stars
        { "collectStarAllSpecial", "SAMPLE_ACHIEVEMENT_ID_COLLECT_STAR_ALL_SPECIAL" },
        { "collectStarStarAll", "SAMPLE_ACHIEVEMENT_ID_COLLECT_STAR_STAR_ALL" },    // 「スター全部あつめる！」← gather all stars
        { "checkHintFirst", "SAMPLE_ACHIEVEMENT_ID_CHECK_HINT_FIRST" },        // 「ヒントみてみる」← use the hint first
    };

    static Dictionary<string, string> stageToIDGREE = new Dictionary<string, string> {
        { "completeStage5", "ACHIEVEMENT_ID_COMPLETE_STAGE_5" },
        { "completeStage12", "ACHIEVEMENT_ID_COMPLETE_STAGE_12" },
        { "completeStage19", "ACHIEVEMENT_ID_COMPLETE_STAGE_19" },
        { "completeStage26", "ACHIEVEMENT_ID_COMPLETE_STAGE_26" },
        { "completeStage33", "ACHIEVEMENT_ID_COMPLETE_STAGE_33" },
        { "completeStageAll", "ACHIEVEMENT_ID_COMPLETE_STAGE_ALL" },      // 「ステージ全クリ」← complete all stages
        { "collectStarAllNormal", "ACHIEVEMENT_ID_COLLECT_STAR_ALL_NORMAL" },  // 「★全部とる！」← get all the stars
        { "collectStarAllSpecial", "ACHIEVEMENT_ID_COLLECT_STAR_ALL_SPECIAL" },
        { "collectStarStarAll", "ACHIEVEMENT_ID_COLLECT_STAR_STAR_ALL" },    // 「スター全部あつめる！」← gather all stars
        { "checkHintFirst", "ACHIEVEMENT_ID_CHECK_HINT_FIRST" },        // 「ヒントみてみる」← use the hint first
    };

    void Start()
    {
        // With no serialized star list, Start stops here and the gauge, stage data and button
        // references stay unset.
        if( starList == null )
        {
            return;
        }

        gauge = GetComponent<UITimeGauge>();
        stageData = SingletonBase<StageManager>.Instance.GetCurrentStageData();

        InitButtonReferences();
        // The buttons stay inert until the count ends, either in OnEffectFinished or in
        // FastForward.
        DisableButtons();
    }

    public void ExecuteScoreCountEffect()
    {
        // From the next Update on, this lets a two-finger touch skip the count.
        isPlayingEffect = true;

        ShowScore();
    }
    void Update()
    {
        // isFastForwarded is also checked inside CanFastForward, so FastForward runs at most once
        // for this component.
        if( CanFastForward() && !isFastForwarded )
        {
            FastForward();
            
        }
    }

    bool CanFastForward()
    {
        if( isFastForwarded ) return false;
        if( !GameManager.Instance.IsStageCleared() ) return false;
        if( !isPlayingEffect ) return false;
        // Together these two checks pass only when at least two touches are active and no key is
        // held; a single touch or any held key does not skip.
        if( Input.touchCount <= 0 && !Input.anyKey ) return false;
        if( Input.touchCount <= 1 || Input.anyKey ) return false;
        Debug.Log( "touch touch" );

        return true;
    }

    void FastForward()
    {
        // Stopping every iTween on this object cancels the count tween and any star tweens in
        // flight. OnEffectFinished therefore does not run, and this method sets the end state
        // itself.
        iTween.Stop( gameObject );

        // Do not change. These are equivalent to gaugeT = 0.
        float value = 1f;
        // The stars that the score's time reaches are shown at once, and each scale call plays the
        // star sound.
        int earnedStars = stageData.starTimeList.Count( starTime => starTime <= score / 1000f );
        // Example: starTimeList [10, 20, 30] and score 25000 give 25, so two stars count.
        // starList[0] and starList[1] are then set to scale 1 and full opacity, because
        // ChangeStarScale turns value 1 into scale 1.
        if( earnedStars > 0 )
        {
            OnUpdateStarScale0( value );
            OnUpdateStarColor0( value );
        }
        if( earnedStars > 1 )
        {
            OnUpdateStarScale1( value );
            OnUpdateStarColor1( value );
        }
        if( earnedStars > 2 )
        {
            OnUpdateStarScale2( value );
            OnUpdateStarColor2( value );
        }

        // The exact score is written directly, replacing whatever the count had reached.
        scoreText.text = score.ToString();

        if( GameManager.Instance.IsGotHighScore() )
        {
            newRecord.gameObject.SetActive( true );
            // A value of 1 puts the banner at full opacity and scale 1, the end point of its
            // appearance tween.
            ChangeNewRecordAppearance( value );
        }

        isFastForwarded = true;
        EnableButtons();
        StopRecording();
    }

    void ShowScore()
    {
        // 実績を報告する
        AwardAchievement();

        // Without a gauge, both the score and the start time are 0. The tween then runs from 0 to
        // 0, and only a star time of exactly 0 could be crossed.
        score = ( gauge != null ) ? gauge.GetCurrentScore() : 0;
        float gaugeT = ( gauge != null ) ? gauge.GetCurrentTime() : 0f;
        // The first frame's span starts at the gauge's time, so a star time just under it counts.
        lastGaugeT = gaugeT;

        // iTween calls OnUpdateGaugeToScore by name with the interpolated time on each frame for
        // two seconds, then OnEffectFinished on this object, so both method names must match these
        // strings.
        iTween.ValueTo( gameObject, iTween.Hash( "from", gaugeT, "to", 0f, "time", 2f, "onUpdate", "OnUpdateGaugeToScore", "onComplete", "OnEffectFinished", "onCompleteTarget", gameObject ) );
    }

    void OnUpdateGaugeToScore( float gaugeT )
    {
        // スコア計算の音を出す
        AudioSource audio = GetComponent<AudioSource>();
        audio.clip = scoreSE;
        // Play restarts the clip, so the sound is retriggered on every tween update during the two
        // seconds.
        audio.Play();


        // ゲージの値に応じてスコアを加算
        if( scoreText != null )
        {
            // The shown value is the score minus StageData.GetScore of the remaining time, so it
            // changes as gaugeT falls. OnEffectFinished then replaces it with the exact score.
            scoreText.text = ( score - StageData.GetScore( gaugeT ) ).ToString();
        }

        // ゲージを減らす
        if( gauge != null )
        {
            gauge.SetCurrentTime( gaugeT );
        }

        // 一旦徐々に★を出現させるエフェクト
        for( int i = starCount; i < stageData.starTimeList.Length; i++ )
        {
            // starTimeList is in ascending order, so the first star to reveal is the last entry,
            // the highest time, which the falling gauge crosses first.
            int starIndex = stageData.starTimeList.Length - i - 1;

            // The window [gaugeT, lastGaugeT] slides down with the gauge, so each star time is
            // normally crossed in one frame. Example: with times [10, 20, 30] and a start of 25,
            // the time 30 lies above the start and is never crossed. When gaugeT drops to 20 that
            // star is revealed as starList[0], and at 10 the next one is revealed as starList[1].
            if( !DoesGaugeEdgeReachedToStarPosition( gaugeT, starIndex ) ) continue;

			// The starList slot and the OnUpdateStarScale/Color suffix come from the reveal count,
			// not from starIndex; handlers here exist for suffixes 0 to 2.
			iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 0.5f, "onUpdate", "OnUpdateStarScale" + starCount, "easeType", iTween.EaseType.easeOutBounce ) );
			// Scale bounces in over 0.5 s while opacity rises over 0.4 s.
			iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 0.4f, "onUpdate", "OnUpdateStarColor" + starCount, "easeType", iTween.EaseType.easeOutQuint ) );

            starCount++;
        }

        // Updating lastGaugeT after the loop means the next frame checks only the span between
        // this time and the next one.
        lastGaugeT = gaugeT;
    }

    /// <summary>
    /// Called on every frame of the scale tween, so the star sound restarts with each update until
    /// the bounce ends; the same holds for stars 1 and 2.
    /// </summary>
    void OnUpdateStarScale0( float value )
    {
        AudioSource audio = GetComponent<AudioSource>();
        audio.clip = starSE;
        audio.Play();
        ChangeStarScale( starList[ 0 ].GetComponent<RectTransform>(), value );
    }

    void OnUpdateStarColor0( float value )
    {
        ChangeStarColorAlpha( starList[ 0 ].GetComponent<Image>(), value );
    }

    void OnUpdateStarScale1( float value )
    {
        AudioSource audio = GetComponent<AudioSource>();
        audio.clip = starSE;
        audio.Play();
        ChangeStarScale( starList[ 1 ].GetComponent<RectTransform>(), value );
    }

    void OnUpdateStarColor1( float value )
    {
        ChangeStarColorAlpha( starList[ 1 ].GetComponent<Image>(), value );
    }

    void OnUpdateStarScale2( float value )
    {
        AudioSource audio = GetComponent<AudioSource>();
        audio.clip = starSE;
        audio.Play();
        ChangeStarScale( starList[ 2 ].GetComponent<RectTransform>(), value );
    }

    void OnUpdateStarColor2( float value )
    {
        ChangeStarColorAlpha( starList[ 2 ].GetComponent<Image>(), value );
    }

    void OnEffectFinished()
    {
        // 最終スコアにする
        if( scoreText != null )
        {
            scoreText.text = score.ToString();
        }

        // 出していない★を最終位置に設定
        foreach( GameObject star in starList )
        {
            // Only the scale is reset to 1; opacity stays as the color tween or the Image left it.
            RectTransform rt = star.GetComponent<RectTransform>();
            if( rt != null )
            {
                rt.localScale = new Vector3( 1f, 1f, 1f );
            }
        }

        // ハイスコアならNEW! RECORD!!を表示させる
        if( GameManager.Instance.IsGotHighScore() )
        {
            // The banner animates in from scale 5 and opacity 0 through ChangeNewRecordAppearance.
            newRecord.gameObject.SetActive( true );
        iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 0.5f, "onUpdate", "ChangeNewRecordAppearance", "easeType", iTween.EaseType.easeOutBack ) );
}
else if( newRecord != null )
{
    // Without a high score, the banner is hidden explicitly.
    newRecord.gameObject.SetActive( false );
}

        // ボタンアクティベート！
        EnableButtons();
        StopRecording();
    }

    void ChangeStarColorAlpha( Image image, float value )
    {
        image.color = new Color( 1f, 1f, 1f, value );
    }

    // value = [ 0.0f, 1.0f ] = [ 小, 大 ]
    void ChangeStarScale( RectTransform rt, float value )
    {
        // value 0 gives scale 3, 0.5 gives 2 and 1 gives 1, so a star shrinks from triple size to
        // its resting size as the tween rises.
        float scale = 3f - value * 2;
        rt.localScale = new Vector3( scale, scale, 1f );
    }

    bool DoesGaugeEdgeReachedToStarPosition( float gaugeT, int starIndex )
    {
        // True when the star time lies in [gaugeT, lastGaugeT], with both ends included.
        return ( gaugeT <= stageData.starTimeList[ starIndex ] && stageData.starTimeList[ starIndex ] <= lastGaugeT );
    }

    void ChangeNewRecordAppearance( float value )
    {
        ChangeNewRecordColor( value );
        ChangeNewRecordScale( value );
    }

    void ChangeNewRecordColor( float value )
    {
        // Only alpha changes; the banner keeps the RGB set on its Image.
        newRecord.color = new Color( newRecord.color.r, newRecord.color.g, newRecord.color.b, value );
    }

    void ChangeNewRecordScale( float value )
    {
        RectTransform rt = newRecord.GetComponent<RectTransform>();
        // value 0 gives scale 5 and 1 gives 1. easeOutBack briefly carries the value past 1, so
        // the banner dips slightly below scale 1 before it settles.
        float scale = 5f - value * 4f;
        rt.localScale = new Vector3( scale, scale, 1f );
    }

    void InitButtonReferences()
    {
        // Expects StageClear/Base/Buttons under this object, with children named NextStage, Retry
        // and Share. FindChild returns null for a missing name, and the chained call then ends in
        // a NullReferenceException.
        Transform buttonsTransform = transform.FindChild( "StageClear" ).FindChild( "Base" ).FindChild( "Buttons" );

        buttonNextStage = buttonsTransform.FindChild( "NextStage" ).GetComponent<Button>();
        buttonRetry = buttonsTransform.FindChild( "Retry" ).GetComponent<Button>();
        buttonShare = buttonsTransform.FindChild( "Share" ).GetComponent<Button>();
    }

    void DisableButtons()
    {
        buttonNextStage.interactable = false;
        buttonRetry.interactable = false;
        buttonShare.interactable = false;
    }

    void EnableButtons()
    {
        buttonNextStage.interactable = true;
        buttonRetry.interactable = true;
        buttonShare.interactable = true;
    }

    void StopRecording()
    {
        // The recorder is optional; without one, stopping is skipped.
        if( recorder == null )
        {
            return;
        }
        recorder.StopRecording();
    }

    void AwardAchievement()
    {
        // Each block reports 100% progress for one achievement when the player is signed in, the
        // stage is cleared and the loaded scene index matches. The completion callbacks ignore the
        // result.
        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 8 )
        {
            Social.ReportProgress( stageToIDWFS[ "completeStage5" ], 100.0, ( bool success ) => {
            } );
        }
        //------------------------------------------------------
        //
        //Stage12クリア
        //
        //------------------------------------------------------
        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 15 )
        {
            Social.ReportProgress( stageToIDWFS[ "completeStage12" ], 100.0, ( bool success ) => {
            } );
        }

        //------------------------------------------------------
        //
        //Stage19クリア
        //
        //------------------------------------------------------
        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 22 )
        {
            Social.ReportProgress( stageToIDWFS[ "completeStage19" ], 100.0, ( bool success ) => {
            } );
        }

        //------------------------------------------------------
        //
        //Stage26クリア
        //
        //------------------------------------------------------
        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 29 )
        {
            Social.ReportProgress( stageToIDWFS[ "completeStage26" ], 100.0, ( bool success ) => {
            } );
        }

        //------------------------------------------------------
        //
        //Stage33クリア
        //
        //------------------------------------------------------
        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 36 )
        {
            Social.ReportProgress( stageToIDWFS[ "completeStage33" ], 100.0, ( bool success ) => {
            } );
        }


        //------------------------------------------------------
        //
        //全てのstageの通常モード(星Get！の星)が3になった。　★全部とる！
        //
        //------------------------------------------------------

        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 38 )
        {
            Social.ReportProgress( stageToIDWFS[ "collectStarAllNormal" ], 100.0, ( bool success ) => {
            } );
        }




        //------------------------------------------------------
        //
        //全てのstageの特殊モード★が3になった。　星手に入れてスペシャリスト
        //
        //------------------------------------------------------

        if( Social.localUser.authenticated && GameManager.Instance.IsStageCleared() && Application.loadedLevel == 44 )
        {
            Social.ReportProgress( stageToIDWFS[ "collectStarAllSpecial" ], 100.0, ( bool success ) => {
            } );
        }


        //-----------------------------------------------
        //
        // ヒント最初に使った時 　ヒントみてみる
        // 
        //-----------------------------------------------

        if( Social.localUser.authenticated && UIHintPanel.isHintUsed )
        {
            // This report depends only on the static hint flag, not on the scene or a stage clear,
            // so it is sent on every call while that flag is set.
            Social.ReportProgress( stageToIDWFS[ "checkHintFirst" ], 100.0, ( bool success ) => {
            } );
        }


        //------------------------------------------------------
        //
        //★Stageごとに獲得した星の数が3になった　★すべての星あつまった
        //
        //------------------------------------------------------

        if( Social.localUser.authenticated )
        {

            // Checks stage numbers 3 to 37 inclusive. The first stage with fewer than three stars
            // returns from the whole method, so collectStarStarAll is sent only when every one has
            // three, and any block placed after this loop would be skipped too.
            for( int i = 3; i <= 37; i++ )
            {
                StageData checkData = SingletonBase<StageManager>.Instance.GetStageDataFromStageNumber( i );
                // This local hides the starCount field and leaves the field unchanged.
                int starCount = checkData.GetStarCount();

                if( starCount < 3 )
                {
                    return;
                }
            }
            Social.ReportProgress( stageToIDWFS[ "collectStarStarAll" ], 100.0, ( bool success ) => {
            } );
        }
    }
}
