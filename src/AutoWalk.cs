/*
 * Moves a character sideways each frame through a PlatformerCharacter2D, using the sign of speed
 * as its direction. Update calls Walk while walking is set. FixedUpdate stops walking once the
 * character falls faster than fallJudgmentSpeed without having jumped, then runs the auto-flip and
 * landing checks in that order. Auto-flip reverses speed when the character has barely moved in x
 * for flipTime while walking. Landing is detected with a circle overlap at the GroundCheck child,
 * and walking resumes only after a fall or a jump. Slip floors are kept as a set of objects; while
 * any is present, speed is multiplied and the animation is frozen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自動的に歩くスクリプト
/// </summary>
public class AutoWalk : MonoBehaviour
{
	//	ポーズの影響を受けるかどうかのフラグ
	//		受ける:true,受けない:false
	public bool affectedByTimeScale;
	public bool facingRight = true; //向き
	public bool walking = true; //Auto-Flipを有効にするかどうか
	public float speed; //基本移動速度
	/// <summary>
	/// Negative threshold: with -1, a downward speed above 1 unit per second counts as a fall
	/// unless jumping is set.
	/// </summary>
	public float fallJudgmentSpeed = -1f;//落下し始めたと判定する尾リシティY速度

	protected Rigidbody2D body;
	/// <summary>
	/// Set by Jump; cleared by FallEndCheck only once the body is descending and the ground circle
	/// touches something.
	/// </summary>
	protected bool jumping;
	//	落下かジャンプで足場を離れたか。着地で歩きを再開するのはこの時だけ
	protected bool waitingForLanding;

	private UnitySampleAssets._2D.PlatformerCharacter2D characterController;
	protected float stopTime;
	/// <summary>
	/// Local x at the previous auto-flip sample, used to measure movement between calls.
	/// </summary>
	protected float lastLocalX;
	protected int autoFlipCounter;
	protected Transform groundCheck; //足場判定空オブジェクトのTransform
	protected int layerMask; //足場判定するレイヤー
	protected Animator anim;
	/// <summary>
	/// Animator speed saved by SlipStart and put back by SlipEnd.
	/// </summary>
	protected float lastAnimationSpeed;

	//	床上のすべったオブジェクトのマップ。キーがオブジェクト、値は特に使わない
	protected Dictionary<GameObject, bool> slipFloorMap;

	#region SerializeField
	//	自動で方向転換するかどうか。ステージ開始時などはここを切ると便利
	[SerializeField]
	protected bool isEnableAutoFlip = true;
	protected float minDistance = 0.001f; //一定時間に移動する最少本距離。これ以下だと方向転換する
	protected float flipTime = 0.3f; //一定距離未満だった場合に方向転換するまでの時間
	
	//	すべる時、速度を掛ける係数
	[SerializeField]
	protected float slippingSpeedRate = 2f;
	
	[SerializeField]
	protected float fallCheckAreaRect = 0.2f; //足場チェック円領域の半径
	#endregion


	//	歩きを止める
	public void StopWalking()
	{
		walking = false;
		// Clearing this keeps a later landing from restarting the walk.
		waitingForLanding = false;
	}

	public virtual void Start()
	{
		//逆に向いていたら反転
		if(!this.facingRight)
		{
			// Flip only negates speed, so speed 2 becomes -2 and the character starts out moving
			// left.
			this.Flip();
		}
		
		//	PlatformerCharacter2Dスクリプトにより方向転換がされるので、そのコンテナを取得しておく
		InitCharacterController();
		
		this.body = this.GetComponent<Rigidbody2D>();
		this.lastLocalX = this.transform.localPosition.x;
		this.stopTime = 0f;
		
		this.groundCheck = transform.FindChild("GroundCheck");
		
		// Bit mask of the two layers; OverlapCircle in FallEndCheck ignores colliders on any other
		// layer.
		this.layerMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Ground"));
		this.anim = GetComponent<Animator>();
		
		this.slipFloorMap = new Dictionary<GameObject, bool>();
	}

	protected virtual void Update()
	{
		if(this.walking)
		{
			this.Walk();
		}
	}

	public virtual void FixedUpdate()
	{		
		if(body != null)
		{
			//	一定以上の速度で落下し始めたら歩きを止める
			if(body.velocity.y < fallJudgmentSpeed && !jumping)
			{		
				// Kills horizontal motion but keeps the vertical velocity, so the fall itself
				// continues.
				body.velocity = new Vector2(0f, body.velocity.y);
				walking = false;
				waitingForLanding = true;
				// The condition stays true on every fixed step of the fall, so this hook runs
				// repeatedly, not once.
				FallStart();
			}
		}
		
		this.AutoFlip();
		this.FallEndCheck();
	}

	protected virtual void AutoFlip()
	{
		//	タイムマニピュレータ中は稼動させない
		TimelineManager.TimeStatus status = SingletonBase<TimelineManager>.Instance.GetStatus();
		if(status != TimelineManager.TimeStatus.NORMAL 
			&& status != TimelineManager.TimeStatus.FORWARD)
		{
			return;
		}

		ExecuteAutoFlip();
	}

	protected void ExecuteAutoFlip()
	{
		if(!isEnableAutoFlip)
		{
			return;
		}
		
		// The counter is never reset, so this skips only the first four calls; after that, every
		// call samples.
		if( ++autoFlipCounter < 5 )
		{
			return;
		}

		float moveDistance = (transform.localPosition.x > lastLocalX)?
			transform.localPosition.x - lastLocalX
				:lastLocalX - transform.localPosition.x;
		
		//	Stop Time Evalation
		if(moveDistance <= minDistance && walking && !jumping)
		{
			// Divides by timeScale, so 0.02 at timeScale 0.5 adds 0.04.
			stopTime += Time.deltaTime / Time.timeScale;
		}
		else
		{
			stopTime = 0f;
		}

		lastLocalX = transform.localPosition.x;

		// With flipTime 0.3, about 0.3 s of near-zero movement triggers a turn; stopTime restarts
		// from zero either way.
		if(stopTime >= flipTime)
		{
			Flip();
			stopTime = 0f;
		}
	}

	protected virtual void FallStart()
	{
		
	}
	
	protected virtual void FallEnd()
	{
	}
	
	protected void FallEndCheck()
	{
		// Nothing to check while walking normally; this runs only during a jump or while not
		// walking.
		if(groundCheck == null || body == null || (walking && !jumping))
		{
			return;
		}
		
		//	足元判定が他オブジェクトに重なっているか判定
		float checkRect = fallCheckAreaRect * 0.5f;
		bool groundCheckResult = Physics2D.OverlapCircle(groundCheck.position, checkRect, layerMask);

		//	ジャンプ終了条件
		if(jumping)
		{
			if(body.velocity.y < 0f)
			{
				// Checked only while descending, so ground still under the feet at take-off does
				// not end the jump.
				jumping = !groundCheckResult;
			}
		}

		//	走り始める条件
		if(!jumping && !walking && waitingForLanding)
		{
			walking = groundCheckResult;	
		}

		//	歩き始めた時に着地イベントを呼出
		if(walking)
		{
			// Fires on the step that resumes walking; the next step returns at the guard above, so
			// normally once per landing.
			FallEnd();
		}
	}

	public bool IsFacingRight()
	{
		return facingRight;
	}
	
	public void Walk()
	{
		//	auto-flip再開
		walking = true;
		
		//	速度計算
		float slipRate = isSlipping() ? slippingSpeedRate : 1f;
		// For example, speed -2 on a slip floor with rate 2 gives -4.
		float walkingSpeed = speed * slipRate;

		if(affectedByTimeScale)
		{
			// With timeScale 0.5, a speed of 4 becomes 2 here, but 8 in the other branch.
			walkingSpeed *= Time.timeScale;
		}
		else
		{
			walkingSpeed /= Time.timeScale;
		}
	
		//	動きをつける
		characterController.Move(walkingSpeed, false, false);
	}

	public void Stop()
	{
		//	動きを止める
		characterController.Move(0f, false, false);
		
		//	その場に止まる
		if(body != null)
		{
			body.velocity = new Vector2(0f, body.velocity.y);
		}
		
		if(anim != null)
		{
			anim.SetFloat("Speed", 0f);
		}
		
		StopWalking();
	}
	
	public void SetPreFalling()
	{
		Stop();
	}

	public 	void Flip()
	{
		// Leaves facingRight unchanged; only the sign of speed carries the direction.
		speed *= -1f;
	}
	
	public void Jump()
	{
		jumping = true;
		walking = false;
		waitingForLanding = true;
	}

	public void InitCharacterController()
	{
		characterController = GetComponent<UnitySampleAssets._2D.PlatformerCharacter2D>();
	}

	public bool isSlipping()
	{
		return slipFloorMap != null && slipFloorMap.Count > 0;
	}
	
	public void IncrementSlipCount(GameObject obj)
	{
		// Duplicate adds are ignored, so each floor counts once however many times it reports
		// contact.
		if(slipFloorMap == null || slipFloorMap.ContainsKey(obj))
		{
			return;
		}

		slipFloorMap.Add(obj, true);
		// SlipStart runs only on the transition from no slip floors to one.
		if(slipFloorMap.Count == 1)
		{
			SlipStart();
		}
	}
	
	public void DecrementSlipCount(GameObject obj)
	{
		if(slipFloorMap == null || !slipFloorMap.ContainsKey(obj))
		{
			return;
		}
		
		slipFloorMap.Remove(obj);
		if(slipFloorMap.Count <= 0)
		{
			SlipEnd();
		}
	}

	protected virtual void SlipStart()
	{
		//	すべり中はアニメーションを止める
		if(anim != null && anim.speed != 0f)
		{
			lastAnimationSpeed = anim.speed;
			anim.speed = 0f;
		}
	}
	
	//	すべりが当たり判定から抜けたタイミングで呼ばれる
	protected virtual void SlipEnd()
	{
		// Restores only an animator that is paused.
		if(anim == null || anim.speed > 0)
		{
			return;
		}

		//	Anmation復活
		anim.speed = lastAnimationSpeed;
	}
}
