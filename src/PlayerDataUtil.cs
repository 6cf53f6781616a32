using UnityEngine;

/// <summary>
/// プレイヤーデータ。クリアタイム、最後にプレイしたステージ、チュートリアルフラグをPlayerPrefsに保存する。
/// Every setter saves at once.
/// </summary>
public static class PlayerDataUtil
{
	private const string KEY_STAGE_CLEAR_TIME = "StageClearTime";
	private const string KEY_LAST_PLAYED_STAGE = "LastPlayedStage";
	private const string KEY_TUTORIAL_FLAG = "TutorialFlag";

	//	クリアしていなければ0
	public static float GetStageClearTime(int stage)
	{
		return PlayerPrefs.GetFloat(KEY_STAGE_CLEAR_TIME + stage, 0f);
	}

	public static void SetStageClearTime(int stage, float time)
	{
		PlayerPrefs.SetFloat(KEY_STAGE_CLEAR_TIME + stage, time);
		PlayerPrefs.Save();
	}

	//	一度もプレイしていなければステージ1
	public static int GetLastPlayedStage()
	{
		return PlayerPrefs.GetInt(KEY_LAST_PLAYED_STAGE, 1);
	}

	public static void SetLastPlayedStage(int stage)
	{
		PlayerPrefs.SetInt(KEY_LAST_PLAYED_STAGE, stage);
		PlayerPrefs.Save();
	}

	//	チュートリアルを終えるまで0
	public static int GetTutorialFlag()
	{
		return PlayerPrefs.GetInt(KEY_TUTORIAL_FLAG, 0);
	}

	public static void SetTutorialFlag(int flag)
	{
		PlayerPrefs.SetInt(KEY_TUTORIAL_FLAG, flag);
		PlayerPrefs.Save();
	}
}
