/*
 * Handles one rewarded video zone. Initialize registers the zone under a key, IsReady asks whether
 * a video is available, and Show plays it with a result handler that reloads the current level on
 * success.
 */
using UnityEngine;

public class TAAdColonyManager : SingletonBase<TAAdColonyManager>
{
#region Attribute
#endregion

#region Method
	public void Initialize()
	{
		ADCAdManager.AddZone( ZONE_KEY, ZONE_ID, ADCVideoZoneType.V4VC );
	}

	public bool IsReady()
	{
		return ADCAdManager.IsVideoAvailableByZoneKey( ZONE_KEY );
	}

	public void Show()
	{
		// Added here and removed in OnVideoFinished, so the handler is not left registered after a
		// result.
		ADCAdManager.AddOnV4VCResultMethod( OnVideoFinished );
		ADCAdManager.ShowVideoAdByZoneKey( ZONE_KEY, false, false );
	}

	private void OnVideoFinished( bool success, string name, int amount )
	{
		// unregister event delegete
		ADCAdManager.RemoveOnV4VCResultMethod( OnVideoFinished  );

		if ( success )
		{
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel( Application.loadedLevelName, FadeManager.DEFAULT_FADE_TIME );
		}
	}
#endregion

#region Private variable
	private const string ZONE_KEY = "V4VCZone1";
	private const string ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
#endregion
}
