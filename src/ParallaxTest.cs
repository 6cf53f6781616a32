/*
 * Shifts this object along x by how far its parent-derived point sits from the centre of the main
 * camera's view. The shift is measured from the position it had at Awake.
 */
using UnityEngine;

public class ParallaxTest : MonoBehaviour
{
#region Unity標準メソッド

	private void Awake()
	{
		initialPosition = transform.position;
	}

	void Update()
	{
		var localPos = transform.parent.transform.TransformPoint(transform.position);
		var parentPos = transform.parent.parent.TransformPoint(transform.parent.transform.InverseTransformPoint(localPos));
		var viewportPos = Camera.main.WorldToViewportPoint(parentPos);
		// Viewport x runs from 0 to 1 on screen, so the offset spans -0.5 to 0.5 world units. For
		// example, a viewport x of 0.8 places the object 0.3 right of its start.
		var parallaxOffset = (viewportPos.x - 0.5f);
		transform.position = new Vector3(initialPosition.x + parallaxOffset , transform.position.y , transform.position.z);
	}

#endregion

#region 通常メソッド
#endregion

#region デリゲート宣言
#endregion

#region プロパティ
#endregion

#region 通常変数
	private Vector3 initialPosition;
#endregion
}
