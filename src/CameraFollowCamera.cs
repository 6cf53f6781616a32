/*
 * Keeps this camera on a serialized parent camera. It copies the parent's viewport rect once at
 * Start and its position every LateUpdate, and does nothing when either camera is missing.
 */
using UnityEngine;

public class CameraFollowCamera : MonoBehaviour
{
#region Unity標準メソッド
	private void Start()
	{
		if ( parentCamera == null )
		{
			return;
		}

		selfCamera              = GetComponent<Camera>();
		if ( selfCamera == null )
		{
			return;
		}
		selfCamera.rect      = parentCamera.rect;
		selfCamera.transform.position = parentCamera.transform.position;
	}

	private void LateUpdate()
	{
		if ( parentCamera == null || selfCamera == null )
		{
			return;
		}

		// LateUpdate runs after every Update in the frame, so the copy picks up moves the parent
		// made in Update.
		selfCamera.transform.position = parentCamera.transform.position;
	}
#endregion
#region 通常変数
	[SerializeField]
	private Camera parentCamera;
	private Camera selfCamera;
#endregion
}
