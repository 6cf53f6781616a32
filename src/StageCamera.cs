/*
 * Follows the player with a smoothed look-ahead camera kept inside a box. The box is built from
 * the children of "CameraLimiter" and shrunk by half the visible area. Awake sets the box and
 * snaps to the player. Each Update clamps, then either tracks the drag speed, waits out a
 * cool-down after a drag, or damps toward the player plus a lead in the player's direction of
 * motion. Callers call SetDragging(true), then UpdateDraggingPosition for each move, then
 * SetDragging(false).
 */
using UnityEngine;

public class StageCamera : CameraBase
{
#region Unity標準メソッド
	public override void Awake()
	{
		// Sets the viewport rect before the visible size is measured below.
		base.Awake();

		rigidBody = GetComponent<Rigidbody2D>();
		GameObject player_obj = GameObject.Find( "Player" );
		if ( player_obj != null )
		{
			target = player_obj.transform;
		}

		self     = GetComponent<Transform>();


		//移動可能範囲設定
		Camera _camera = GetComponent<Camera>();
		GameObject camera_limiter = GameObject.Find("CameraLimiter");
		if ( camera_limiter != null && _camera != null )
		{
			bool isFirst = true;
			for ( int i = 0; i < camera_limiter.transform.childCount; i++ )
			{
				Transform cameraT = camera_limiter.transform.GetChild(i);

				if ( isFirst || minPos.x > cameraT.position.x ){
					minPos.x = cameraT.position.x;
				}
				if ( isFirst || minPos.y > cameraT.position.y ){
					minPos.y = cameraT.position.y;
				}
				if ( isFirst || maxPos.x < cameraT.position.x ){
					maxPos.x = cameraT.position.x;
				}
				if ( isFirst || maxPos.y < cameraT.position.y ){
					maxPos.y = cameraT.position.y;
				}

				isFirst = false;
			}

			// Half the world size of the view, taken from opposite viewport corners. For example,
			// an orthographic size of 5 at 16:9 gives about (8.89, 5).
			Vector2 halfDisplaySize = ( _camera.ViewportToWorldPoint( new Vector2( 1, 1 ) ) - _camera.ViewportToWorldPoint( new Vector2( 0, 0 ) ) ) * 0.5f;

			minPos.x += halfDisplaySize.x;
			minPos.y += halfDisplaySize.y;
			maxPos.x -= halfDisplaySize.x;

			// When the limiter is narrower than the view, x is pinned to the midpoint of the
			// limits; for example, limits of 10 and 4 after the inset give 7.
			if ( maxPos.x < minPos.x )
			{
				minPos.x = ( maxPos.x + minPos.x ) * 0.5f;
				maxPos.x = minPos.x;
			}
			maxPos.y -= halfDisplaySize.y;

			// y is pinned to the bottom limit instead of the midpoint.
			if ( maxPos.y < minPos.y )
			{
				maxPos.y = minPos.y;
			}

			// Starts on the player, clamped, while keeping its own z.
			if ( target != null )
			{
				Vector3 set_pos = new Vector3(target.position.x, target.position.y, self.position.z);
				self.position = Clamp(set_pos);
			}
		}
		else
		{
			// With no limiter or no camera, the box collapses to the current position, so Clamp
			// holds the camera still.
			Debug.Log("Camera Limiter is not found");
			minPos = self.position;
			maxPos = self.position;
		}

		isDragging = false;
		isWaiting  = false;
		pastTime   = 0f;

	}

	private void Start ()
	{
		// Turns multi-touch back on, since ControlCamera turns it off in its Start.
		Input.multiTouchEnabled = true;

		if ( target == null )
		{
			return;
		}
		//初期のターゲットポジションを保存
		lastTargetPosition = target.position;
		//切替前後のカメラのＺ位置の差を計算
		offsetZ = (self.position - target.position).z;
	}
	private void Update ()
	{
		// Clamps first, so positions set by drags or by the rigidbody velocity stay in bounds.
		self.position = Clamp(self.position);

		if ( isDragging )
		{
			// A frame with no movement drops the stored drag speed, so a drag that stopped before
			// release hands no velocity on.
			if ( self.position == lastPos )
			{
				lastVelocity = Vector2.zero;
			}
			lastPos      = self.position;
			return;
		}

		// クリア演出中カメラ位置がドラッグ移動してしまうのを防ぐためのクールダウン待ち
		if ( isWaiting )
		{
			// Dividing by timeScale counts the wait in unscaled seconds, so slow motion does not
			// stretch the cool-down.
			pastTime += Time.deltaTime / Time.timeScale;
			if ( pastTime < waitTime )
			{
				return;
			}
			isWaiting = false;
		}

		if ( target == null )
		{
			return;
		}
		//ターゲット位置の変化量を求める
		float deltaTargetPosition = (target.position - lastTargetPosition).x;
		//変化量が一定以上の時
		bool hasMovedThreshold = Mathf.Abs(deltaTargetPosition) > lookAheadMoveThreshold;

		// Past the threshold, the lead jumps to lookAheadFactor units in the direction of motion.
		// For example, a step of +0.2 gives a lead of (3, 0, 0) with the defaults.
		if (hasMovedThreshold)
		{
			//先読み位置を計算する
			lookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(deltaTargetPosition);
		}
		else
		{
			//先読み位置（＝ターゲットがすぐには戻らない方向へいくとき）移動先位置を緩やかに変更する
			lookAheadPos = Vector3.MoveTowards(lookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
		}
 
		//ターゲットの位置から先読み位置を足してＺ位置を加える
		Vector3 targetPosition = target.position + lookAheadPos + Vector3.forward * offsetZ;
		//更新位置を算出する
		Vector3 smoothPosition = Vector3.SmoothDamp(self.position, targetPosition, ref currentVelocity, damping);
		// SmoothDamp reaches the goal in about damping seconds and carries its speed in
		// currentVelocity between frames.
		self.position = Clamp(smoothPosition);

		//ターゲット位置の変化を計算できるように前の位置を保存
		lastTargetPosition = target.position;
	}
	//座標を境界内に留める
	protected Vector3 Clamp(Vector3 position)
	{
		// 座標を境界内に留める
		position.x = Mathf.Clamp( position.x, minPos.x, maxPos.x );
		position.y = Mathf.Clamp( position.y, minPos.y, maxPos.y );
		return position;
	}

	public void SetDragging( bool is_dragging )
	{
		isDragging = is_dragging;

		if ( is_dragging )
		{
			// Drag offsets passed to UpdateDraggingPosition are measured from this start.
			startPos = self.position;
		}
		else
		{
			// Releasing starts the cool-down and hands the drag's last speed to the rigidbody as its
			// velocity.
			isWaiting          = true;
			pastTime           = 0f;

			if ( rigidBody != null )
			{
				rigidBody.velocity = lastVelocity;
				lastVelocity       = Vector2.zero;
			}
		}
	}

	public void UpdateDraggingPosition( Vector3 diff_pos )
	{
		// The offset is taken from the drag start rather than the last call, and z stays at the
		// start's value.
		Vector3 set_pos = startPos + diff_pos;
		set_pos.z    = startPos.z;
		// The move since the last call over the frame's time: the drag's speed, kept for the release.
		Vector2 velocity = ( set_pos - self.position ) / Time.deltaTime;
		// The position is set unclamped here; the next Update clamps it.
		self.position = set_pos;

		lastVelocity     = velocity;
	}
#endregion

#region 通常変数
	//移動速度
	[SerializeField]
	public float     damping                = 1.0f;
	//カメラ切替を跳ね返す距離
	public  float    lookAheadFactor        = 3.0f;
	//移動方向が変わった時戻る速度
	public float     lookAheadReturnSpeed   = 0.5f;
	//移動方向が変わったと判断する移動距離
	public float     lookAheadMoveThreshold = 0.1f;
	/// <summary>
	/// Read only while dragging, to spot a frame with no movement.
	/// </summary>
	private Vector3  lastPos                = Vector3.zero;
	/// <summary>
	/// Cool-down in seconds after a drag before following resumes.
	/// </summary>
	[SerializeField]
	private float    waitTime               = 1f;
	private float    pastTime               = 0f;
	private Transform self;
	private Transform target;
	private float    offsetZ;
	private Vector3  lastTargetPosition;
	private Vector3  currentVelocity;
	private Vector3  lookAheadPos;
	/// <summary>
	/// Allowed range; Clamp changes only x and y.
	/// </summary>
	private Vector3 minPos;
	private Vector3 maxPos;
	private bool isDragging;
	private bool isWaiting;
	private Vector3 startPos;
	private Rigidbody2D rigidBody;
	private Vector2 lastVelocity;
#endregion
}
