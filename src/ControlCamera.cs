/*
 * Drag-to-scroll camera. Start builds a clamping box from the children of the "Grounds" object,
 * moves that object's "End" child right when certain stage state is set, then jumps to the
 * selected stage button. Update turns mouse button down, hold and up into a small state machine
 * that moves the transform opposite the pointer and sets the rigidbody velocity. Every frame it
 * clamps the position into the box, and SetFixCamera freezes it.
 */
using UnityEngine;

public class ControlCamera : CameraBase
{	
#region Unity標準メソッド
	private void Start()
	{
		_camera           = GetComponent<Camera>();
		_rigidbody        = GetComponent<Rigidbody2D>();

		//Ground情報を元に移動可能範囲を算出
		GameObject platform = GameObject.Find("Grounds");

		Input.multiTouchEnabled = false;

		// Any missing object in this Find chain throws, and the exception is only logged.
		try {
			if ( GameObject.Find ("StageSelecButton").transform.Find ("StageButton33").Find("Stars").Find("star1").gameObject.activeSelf ){
				platform.transform.Find("End").position = new Vector3(platform.transform.Find("End").position.x + 23, platform.transform.Find("End").position.y, platform.transform.Find("End").position.z);
			}
		} catch ( System.Exception ex ) {
			Debug.Log ( ex );
		}

		// This check runs independently of the one above, so when both hold, "End" moves 46 units
		// in total.
		if( UIStageSelectWindow.isUnlocked && platform != null ){
			platform.transform.Find("End").position = new Vector3(platform.transform.Find("End").position.x + 23, platform.transform.Find("End").position.y, platform.transform.Find("End").position.z);
		}

		if ( platform != null )
		{

			// isFirst seeds min and max from the first child. With no children, the box stays at
			// the zero vectors before the margins below are applied.
			bool isFirst = true;
			for ( int i = 0; i < platform.transform.childCount; i++ )
			{
				Transform gr = platform.transform.GetChild(i);

				if ( isFirst || minPosition.x > gr.position.x ){
					minPosition.x = gr.position.x;
				}
				if ( isFirst || minPosition.y > gr.position.y ){
					minPosition.y = gr.position.y;
				}
				if ( isFirst || maxPosition.x < gr.position.x ){
					maxPosition.x = gr.position.x;
				}
				if ( isFirst || maxPosition.y < gr.position.y ){
					maxPosition.y = gr.position.y;
				}

				isFirst = false;
			}

			// Shrinks the child extent by a view-size term plus fixed margins. For example, an
			// orthographic size of 5, scale 1 and children from x 0 to 40 give x limits of 5.7 and
			// 34.5.
			minPosition.x += _camera.orthographicSize * transform.localScale.x + 0.7f;
			minPosition.y += _camera.orthographicSize * transform.localScale.y / _camera.aspect + 0.25f;
			maxPosition.x -= _camera.orthographicSize * transform.localScale.x + 0.5f;

			// When the grounds are narrower than the allowance, both x limits collapse to the left
			// one, which pins x.
			if ( maxPosition.x < minPosition.x ){
				maxPosition.x = minPosition.x;
			}

			// The top limit subtracts the view term and then adds 1; it is pinned to the bottom
			// limit if it would fall below it.
			maxPosition.y -= _camera.orthographicSize * transform.localScale.y / _camera.aspect - 1.0f;
			if ( maxPosition.y < minPosition.y ){
				maxPosition.y = minPosition.y;
			}
		}
		else
		{
			minPosition = this.transform.position;
			maxPosition = this.transform.position;
		}

			// Without a serialized StageButtonManager, the camera keeps its scene position.
			if ( stageButtonMgr == null )
			{
				return;
			}
			GameObject button_obj = stageButtonMgr.GetSelectedStageButton();
			if ( button_obj != null )
			{
				// Centres horizontally on the selected button, clamped, while keeping y and z.
				this.transform.position = Clamp (new Vector3 (button_obj.transform.position.x, this.transform.position.y, this.transform.position.z));
			}
	}

	private void Update()
	{
		if ( isFixed )
		{
			_rigidbody.velocity = Vector2.zero;
			return;
		}


		// Press and release are read before the switch, so a press starts DragStart on the same
		// frame and a release ends dragging at once.
		if ( Input.GetMouseButtonDown(0) )
		{
			status = DragStatus.DragStart;
		}

		if ( Input.GetMouseButtonUp(0) )
		{
			status = DragStatus.DragEnd;
		}

		switch ( status )
		{
		case DragStatus.DragStart:
			// DragStart only records the pointer; movement starts on the next frame.
			this.prevPos = Input.mousePosition;
			status   = DragStatus.Dragging;
			break;
		case DragStatus.Dragging:
			// The previous position minus the current one moves the camera against the pointer.
			// For example, a 100-pixel drag to the right at speed 0.03 moves it 3 units left and
			// sets the velocity x to -10.
			Vector3 diff = this.prevPos - Input.mousePosition;

			// ドラッグ分だけ移動
			this.transform.position += diff * speed;
			// Nothing in DragEnd or Neutral resets this velocity, so it is left as is after
			// release.
			_rigidbody.velocity      = diff * rigidVelocityRate;

			this.prevPos             = Input.mousePosition;
			break;
		case DragStatus.DragEnd:
			status = DragStatus.Neutral;
			break;
		case DragStatus.Neutral:
			break;
		}
		// Runs on every frame that is not fixed, which also bounds motion coming from the
		// rigidbody.
		this.transform.position = Clamp (this.transform.position);
	}
#endregion

#region 通常メソッド
	protected Vector3 Clamp( Vector3 position )
	{
		// 座標を境界内に留める
		position.x = Mathf.Clamp( position.x, minPosition.x, maxPosition.x );
		position.y = Mathf.Clamp( position.y, minPosition.y, maxPosition.y );
		return position;
	}

	public void SetFixCamera(bool is_fixed)
	{
		// While fixed, Update zeroes the velocity and skips input and clamping.
		isFixed = is_fixed;
	}

	public bool IsFixedCamera()
	{
		return isFixed;
	}
#endregion

#region デリゲート宣言
#endregion

#region 通常変数
	private Camera _camera;
	[SerializeField]
	private float speed              = 0.03f;
	[SerializeField]
	private float rigidVelocityRate  = 0.1f;
	private DragStatus status;
	private Vector3 prevPos;
	private Rigidbody2D _rigidbody;
	/// <summary>
	/// Allowed range for the position; z is never clamped.
	/// </summary>
	private Vector2 minPosition;
	private Vector2 maxPosition;
	private bool isFixed;
	/// <summary>ステージボタンの管理</summary>
	[SerializeField]
	private StageButtonManager stageButtonMgr;
#endregion

#region 列挙型
	private enum DragStatus
	{
		Neutral   = 0,
		DragStart = 1,
		Dragging  = 2,
		DragEnd   = 3,
	}
#endregion
}
