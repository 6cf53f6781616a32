/*
 * Turns the GrayscaleEffect on this object on while the timeline manager reports a stopping
 * status, and off otherwise, checking every frame. The flag limits each switch to one change per
 * change of state.
 */
using UnityEngine;

public class GrayscaleEffectController : MonoBehaviour
{
#region Unity標準メソッド
	private void Awake()
	{
		grayscaleEffect = GetComponent<GrayscaleEffect>();
		// Starts disabled, so grayscale appears only once Update sees the stopping status.
		grayscaleEffect.enabled = false;
	}

	private void Update()
	{
		if ( TimelineManager.Instance.IsStatusStopping() )
		{
			EnableGrayscale();
		}
		else
		{
			DisableGrayscale();
		}
	}
#endregion

#region 通常メソッド
	private void EnableGrayscale()
	{
		if ( isGrayscaleEnabled )
		{
			return;
		}

		isGrayscaleEnabled      = true;
		grayscaleEffect.enabled = true;
	}

	private void DisableGrayscale()
	{
		if ( !isGrayscaleEnabled )
		{
			return;
		}

		grayscaleEffect.enabled = false;
		isGrayscaleEnabled      = false;
	}
#endregion

#region 通常変数
	private GrayscaleEffect grayscaleEffect;
	private bool isGrayscaleEnabled;
#endregion
}
