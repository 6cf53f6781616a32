/*
 * Holds one play session's state and reacts to stage clear and death. The Instance getter creates
 * a new GameManager object whenever the cached reference is null; Unity objects compare equal to
 * null once destroyed, so after a scene load destroys it, the next read makes a fresh one. Awake
 * finds Player and PausableObjects by name and caches the player's PlayerAutoWalk; later methods
 * check these for null. Each reset method first disables every Enemy-tagged object and sets the
 * timeline to normal, then records a clear or a game over. The getters let the timer and the UI
 * read pause, clear and game-over state.
 */
using UnityEngine;

/// <summary>
/// ゲーム管理クラス
/// </summary>
public class GameManager : MonoBehaviour
{
	//プレイヤー
	private GameObject player;

	//ゲームが一時停止しているかどうか
	private bool isPausing;

	//ゴールしているかどうか
	private bool isStageCleared;

	//ゴールテキストが表示されたかどうか
	private bool isStageClearedTextShown;

	//ゲームオーバーしたかどうか
	private bool isGameOvered;

	//	ポーズの影響を受ける親オブジェクト
	private Transform pausableObjectParent;

	//	PlayerAutoWalkスクリプト取得用キャッシュ
	private PlayerAutoWalk autoWalk;

	//	ハイスコアを更新したかどうか
	private bool gotHighScore;

	/// <summary>
	/// Returned to FadeManager when LoadLevel is given a null scene.
	/// </summary>
	private string stageSelectSceneName = "StageMenu";

	#region Singleton
	private static GameManager instance;
	public static GameManager Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject gameObject = new GameObject("GameManager");
				instance = gameObject.AddComponent<GameManager>();
			}
			return instance;
		}
	}
	#endregion
	
	private void Awake()
	{
		// Find returns null when the scene has no Player, which leaves autoWalk null as well.
		player = GameObject.Find("Player");
		
		isPausing = false;
		isStageCleared = false;
		isStageClearedTextShown = false;
		isGameOvered = false;
		
		GameObject pausableObject = GameObject.Find("PausableObjects");
		if(pausableObject != null)
		{
			pausableObjectParent = pausableObject.transform;
		}
		else
		{
			pausableObjectParent = null;
		}
		
		if(player != null)
		{
			autoWalk = player.GetComponent<PlayerAutoWalk>();	
		}
		else
		{
			autoWalk = null;
		}
	}
	
	//ステージクリア時のテキストが表示完了したら呼ばれる
	public void OnStageClearedTextShown()
	{
		isStageClearedTextShown = true;
	}
	
	//リセット時に呼ばれる
	public void ResetSceneWithGoal()
	{
		// Enemies are halted and time reset before the guard, so they run on every call, including
		// a repeated one.
		HaltAllEnemies();
		SingletonBase<TimelineManager>.Instance.SetStatusNormal();

		//	リスタートに2回引っかかった時、スコア更新などの処理を行わないようにする
		if(isStageCleared)
		{
			return;
		}

		// Reads the elapsed time from the gauge on the object named UICanvas; that object must
		// exist here.
		UITimeGauge gauge = GameObject.Find("UICanvas").GetComponent<UITimeGauge>();
		float clearTime = gauge.GetCurrentTime();
		
		// A run that already ended in game over records no time.
		gotHighScore = !isGameOvered && SingletonBase<StageManager>.Instance.UpdateCurrentStageClearTime(clearTime);

		if(!isGameOvered)
		{
			GameObject.Find("StageClearEffectSet").GetComponent<StageClearEffect>().ExecuteStageClearEffect();
		}
		// Runs even after a game over, so the player stops either way.
		PlayClearEffect();

		// Set last, so the early return above blocks a second scoring pass.
		isStageCleared = true;
		FlurryManager.logEvent(Application.loadedLevelName + " Clear");
	}

	public void ResetSceneWithDeadEffect()
	{
		HaltAllEnemies();
		SingletonBase<TimelineManager>.Instance.SetStatusNormal();

		isGameOvered = true;
	}

	public void ResetSceneWithoutDeadEffect()
	{
		HaltAllEnemies();
		SingletonBase<TimelineManager>.Instance.SetStatusNormal();

		// Marks game over, which also makes a later goal record no time.
		isGameOvered = true;
		
		//　Admob広告の読み込み
		SingletonBase<TAAdMobManager>.Instance.Load();
	}

	public void ReloadScene()
	{
		//	タイムマニュピュレータ復帰
		SingletonBase<TimelineManager>.Instance.SetStatus(TimelineManager.TimeStatus.NORMAL);
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void FlipPlayer()
	{
		if(autoWalk != null)
		{
			autoWalk.Flip();
		}
	}

	public bool IsPlayerWalking()
	{
		// Without a cached PlayerAutoWalk, the player counts as not walking.
		return autoWalk != null ? autoWalk.walking : false;
	}

	private void PlayClearEffect()
	{
		if(player == null || autoWalk == null)
		{
			return;
		}

		player.GetComponent<PlayerImuta>().SetCleared();

		//	アニメーション終了をセット
		ImutaSpineAnimationController anim = player.GetComponent<ImutaSpineAnimationController>();
		if(anim != null)
		{
			anim.Clear();
		}
		
		// Stop zeroes velocity and clears walking; setting speed to 0 afterwards makes any later
		// Walk move nothing, and Flip keeps it 0.
		autoWalk.Stop();

		//	スピードゼロ
		autoWalk.speed = 0f;
	}
	
	#region Setter/Getter

	/// <summary>
	/// ゲーム一時停止状態ゲッタ
	/// </summary>
	/// <returns>
	/// 一時停止中はtrue、それ以外はfalse
	/// </returns>
	public bool IsPausing()
	{
		return isPausing;
	}

	/// <summary>
	/// ゲーム一時停止状態のセッタ
	/// </summary>
	/// <param name='is_pausing'>
	/// Is_pausing.
	/// </param>
	public void SetPausing(bool is_pausing)
	{
		isPausing = is_pausing;
	}

	/// <summary>
	/// クリア状態ゲッタ
	/// </summary>
	/// <returns>
	/// ゴールインしていればtrue、それ以外はfalse
	/// </returns>
	public bool IsStageCleared()
	{
		return isStageCleared;
	}

	/// <summary>
	/// ゴールテキスト表示状態ゲッタ
	/// </summary>
	/// <returns>
	/// ゴールテキストが表示されていたらtrue、それ以外はfalse
	/// </returns>
	public bool IsClearedTextShown()
	{
		return isStageClearedTextShown;
	}

	/// <summary>
	/// ゲームオーバー状態ゲッタ
	/// </summary>
	/// <returns>
	/// ゲームオーバーしていたらtrue、それ以外はfalse
	/// </returns>
	public bool IsGameOvered()
	{
		return isGameOvered;
	}

	/// <summary>
	/// Gets the pausable object parent.
	/// </summary>
	/// <returns>
	/// The pausable object parent.
	/// </returns>
	public Transform GetPausableObjectParent()
	{
		return pausableObjectParent;
	}

	/// <summary>
	/// Gets the name of the stage select scene.
	/// </summary>
	/// <returns>
	/// The stage select scene name.
	/// </returns>
	public string GetStageSelectSceneName()
	{
		return stageSelectSceneName;
	}
	#endregion

	public bool IsGotHighScore()
	{
		return gotHighScore;
	}

	private void HaltAllEnemies()
	{
		GameObject[] enemyList = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject obj in enemyList)
		{
			// Each Enemy-tagged object must carry both components; disabling AutoWalk stops its
			// Update and FixedUpdate, and making it kinematic stops physics from moving it.
			obj.GetComponent<AutoWalk>().enabled = false;
			obj.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	}
}
