/*
 * Flashes the frame image to full alpha, then fades it linearly to zero over fadeTime seconds; a
 * call made during a fade is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背景フレーム（BGFrameEffect）を一度光らせる。光っている間の呼び出しは無視する。
/// </summary>
public class BGFrameFader : MonoBehaviour
{
#region Unity標準メソッド
	private void Awake()
	{
		frame = GetComponent<Image>();
		SetAlpha(0f);
	}

	private void Update()
	{
		if ( !isPlaying )
		{
			return;
		}

		pastTime += Time.deltaTime;
		// With fadeTime 0.3, alpha is 0.5 at 0.15 s. Any overshoot below zero on the last frame is
		// clamped to 0.
		SetAlpha(1f - pastTime / fadeTime);
		if ( pastTime >= fadeTime )
		{
			isPlaying = false;
		}
	}
#endregion

#region 通常メソッド
	public void PlayIfPossible()
	{
		if ( isPlaying )
		{
			return;
		}

		isPlaying = true;
		pastTime  = 0f;
		SetAlpha(1f);
	}

	private void SetAlpha( float alpha )
	{
		frame.color = new Color(frame.color.r, frame.color.g, frame.color.b, Mathf.Clamp01(alpha));
	}
#endregion

#region 通常変数
	[SerializeField]
	private float fadeTime = 0.3f;
	private Image frame;
	private float pastTime;
	private bool  isPlaying;
#endregion
}
