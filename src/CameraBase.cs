/*
 * Fits the attached camera's viewport to a fixed 16:9 shape in Awake, using bands at the top and
 * bottom or at the sides. Subclasses that override Awake keep this only by calling base.Awake.
 */
using UnityEngine;

public class CameraBase : MonoBehaviour
{
#region Unity標準メソッド
	virtual public void Awake()
	{
		Camera cam = GetComponent<Camera>();
		if ( cam != null )
		{
			cam.rect = CalcAspect( aspectX, aspectY );
		}
	}
#endregion

#region 通常メソッド
	public Rect CalcAspect( float width, float height )
	{
		//基準解像度
		float baseAspect = width / height;

		//現在の解像度を基準解像度から割合で求める
		float currentAspect = (float)Screen.width / (float)Screen.height;
		// This is the screen aspect over the target aspect. For example, a 4:3 screen against 16:9
		// gives 1.333 / 1.778 = 0.75, so the first branch makes a full-width band 0.75 tall that
		// starts at y 0.125.
		float aspect = currentAspect / baseAspect;

		//viewport Rectの準備
		Rect viewportRect = new Rect( 0, 0, 1, 1 );


		if ( 1.0f > aspect )
		{
			//基準より縦長のとき
			viewportRect.x      = 0;
			viewportRect.y      = ( 1.0f - aspect ) / 2.0f;
			viewportRect.width  = 1;
			viewportRect.height = aspect;
		}
		else
		{
			//基準より横長のとき
			float inv = 1.0f / aspect;
			// For a wider screen, an aspect of 1.2 gives a width of 1 / 1.2 ≈ 0.833, centred from
			// x ≈ 0.083.
			viewportRect.x      = ( 1.0f - inv ) / 2.0f;
			viewportRect.y      = 0;
			viewportRect.width  = inv;
			viewportRect.height = 1;
		}

		return viewportRect;
	}
#endregion

#region 通常変数
	protected float aspectX = 16.0f;
	protected float aspectY = 9.0f;
#endregion
}
