/*
 * Pans this object with iTween along x to the marker's x and back, linearly over 60 seconds each
 * way, looping from Start. Stop cancels its tweens, and MoveToStart eases to the marker's x in 2
 * seconds.
 */
using UnityEngine;

public class StageMenuCameraAutoMove : MonoBehaviour
{
#region Unity標準メソッド
	private void Start()
	{
		// Only x changes; y and z are kept from the current position.
		Vector3 target_pos = new Vector3
			( autoMoveMarker.transform.position.x
			, this.transform.position.y
			, this.transform.position.z
			);

			iTween.MoveTo( this.gameObject
						 , iTween.Hash
						   ( "position"
						   , target_pos
						   , "time"
						      , 60.0f
						   , "easeType"
						   , iTween.EaseType.linear
						   , "loopType"
						   , iTween.LoopType.pingPong
						   )
						 );
	}
#endregion

#region 通常メソッド
	public void Stop()
	{
		iTween.Stop( this.gameObject );
	}

	public void MoveToStart()
	{

		Vector3 target_pos = new Vector3
		( autoMoveMarker.transform.position.x
		  , this.transform.position.y
		  , this.transform.position.z
		);

		// Stops the loop first, so only the 2-second move drives the position.
		Stop();
		float time    = 2.0f;
		iTween.MoveTo( this.gameObject
					 , iTween.Hash
					   ( "position"
					   , target_pos
					   , "time"
					   , time
					   , "easeType"
					   , iTween.EaseType.easeInOutCirc
					   )
					 );
	}
#endregion

#region 通常変数
	[SerializeField]
	private GameObject autoMoveMarker;
#endregion
}
