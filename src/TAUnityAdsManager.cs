/*
 * Initialize starts the ads library with a game id in test mode. Show plays an ad only when one is
 * ready and pauses the game while it runs. A finished ad reloads the current level with a fade,
 * while skipped or failed ones are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TAUnityAdsManager : SingletonBase<TAUnityAdsManager>
{
#region Method
	public bool IsReady()
	{
		return Advertisement.isReady();
	}

	public void Show()
	{
		// Check if UnityAds ready before calling Show method:
		if ( Advertisement.isReady() )
		{
			ShowOptions options = new ShowOptions();
			// The result arrives later through this callback, not from Show.
			options.resultCallback = HandleShowResult;
			options.pause = true;
			// A null placement id asks for the default placement.
			Advertisement.Show( null, options );
		}
	}
#endregion

#region Private method
	public void Initialize()
	{
		Advertisement.Initialize( GAME_ID, isTest );
	}

	private void HandleShowResult( ShowResult result )
	{        
		switch ( result )
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel( Application.loadedLevelName, FadeManager.DEFAULT_FADE_TIME );
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
#endregion


#region Private variable
	private const string GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	private const bool   isTest = true;
	private bool         isShown;
#endregion
}
