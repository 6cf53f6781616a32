/*
 * StageData holds one stage's CSV row plus its saved clear time. StageManager is a singleton whose
 * constructor reads CSV/stage_list from Resources and builds a map keyed by stage ID. Stages open
 * in file order: the first parsed row is open, and each later row opens if the row before it is
 * cleared. The manager tracks the current stage, seeded from the saved last-played stage, and the
 * highest opened stage. A new clear time is stored and saved only for an open stage and only when
 * larger than the stored time; it then opens the next ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

//	ステージ情報を持つデータ
public class StageData
{
	public int stageID;
	public string sceneName;
	/// <summary>
	/// Slot 0 is always 0, so any nonzero clearTime counts at least that slot.
	/// </summary>
	public int[] starTimeList; //[0]は1つ星の条件, [1]は2つ星, [2]は3つ星
	
	/// <summary>
	/// Loaded from saved player data per stage ID.
	/// </summary>
	public float clearTime;	//	0だったらクリアしてない
	public bool opened;		//	クリアする条件がそろったか。

	//	default constructorは使わないので隠し、必ずちゃんとしたデータを返すようにする
	private StageData():base(){}
	
	public StageData(int stage, string scene_name, int star3_sec, int star2_sec)
	{
		stageID = stage;
		sceneName = scene_name;
		
		starTimeList = new int[3];
		if(starTimeList != null)
		{
			starTimeList[0] = 0;
			starTimeList[1] = star2_sec;
			starTimeList[2] = star3_sec;
		}
		
		clearTime = PlayerDataUtil.GetStageClearTime(stage);
		// A stage with a saved time starts open; the manager may open more.
		opened = IsCleared();
	}

	//	クリアしていることの判断はスコアを参考にする
	public bool IsCleared()
	{
		return clearTime > 0f;
	}

	public int GetStarCount()
	{
		int numberOfStar = 0;

		if(clearTime == 0f)
		{
			return numberOfStar;
		}

		// Counts the thresholds not above clearTime: with {0, 30, 20} and clearTime 25, slots 0
		// and 2 count, giving 2.
		foreach(int starTime in starTimeList)
		{
			if(starTime <= clearTime)
			{
				++numberOfStar;
			}
		}

		return numberOfStar;
	}

	//	ミリ秒にする
	public static int GetScore(float arg_time)
	{
		// Truncates toward zero, so 12.3456 s gives 12345.
		return (int)(arg_time * 1000f);
	}
	
	//	ミリ秒にする
	public int GetScore()
	{
		return GetScore(clearTime);
	}
}

//	ステージ情報を管理
public class StageManager : SingletonBase<StageManager>
{
	private int currentStage;
	private int openedStage;
	private Dictionary<int, StageData> stageMap;

	/// <summary>
	/// Resources path without an extension.
	/// </summary>
	private string stageFilePath = "CSV/stage_list";

	public StageManager()
	{
		this.stageMap = new Dictionary<int, StageData>();
		
		//	TextAsset読み込み
		TextAsset csv = Resources.Load(stageFilePath, typeof(TextAsset)) as TextAsset;
		if(csv == null)
		{
			Debug.Log("file=" + stageFilePath + " is not found");
		}
		
		StringReader reader = new StringReader(csv.text);
		
		this.openedStage = 1;
		bool isOpenEnable = true;
		
		while(reader.Peek() > -1)
		{
			//	1行ずつ読み取る
			string line = reader.ReadLine();
			//	一致した場合は何もしない
			if (Regex.IsMatch (line, @"\AStageID,"))
			{
				continue;
			}
			
			//	「,」で分割してsplitListに格納
			string[] splitList = line.Split(new char[]{','});
			//	分割したのが4個に満っていなかったらcontinue
			if (splitList.Length < 4)
			{
				continue;
			}
			int checkStage, checkStar3, checkStar2;
			
			//	stage,checkStar3,checkStar2に入れる
			try
			{
				checkStage = System.Convert.ToInt32(splitList[0]);
				checkStar3 = System.Convert.ToInt32(splitList[2]);
				checkStar2 = System.Convert.ToInt32(splitList[3]);
			}
			catch (System.FormatException e)
			{
				//	何かに失敗したらerror
				Debug.Log (e.Message + " : " + line);
				continue;
			}
			
			//	対応するデータをセットする
			StageData sData = new StageData(checkStage, splitList[1], checkStar3, checkStar2);
			if(isOpenEnable)
			{
				// Opens the row when the previous parsed row is cleared; true for the first row.
				sData.opened = true;
			}
			
			//	次のステージが開くかどうかの判断をこのステージの開閉条件を使用する
			isOpenEnable = sData.IsCleared();
			
			//	追加
			try
			{
				stageMap.Add(checkStage, sData);
			}
			catch(System.ArgumentException e)
			{
				// A duplicate ID keeps the first entry, but the duplicate row has already set
				// isOpenEnable and can still set openedStage below.
				Debug.Log("stage=" + checkStage + " is already registed : " + e.Message);
			}
			
			//	open状態に応じて、最後に開いているステージ数字を取得
			if(sData.opened)
			{
				// Each opened row overwrites this, so the last opened row in file order wins, even
				// if a larger ID came earlier.
				this.openedStage = checkStage;
			}
		}
		
		//	最後にプレイしていたステージの読み出し
		this.currentStage = PlayerDataUtil.GetLastPlayedStage();
	}

	~StageManager()
	{
		if(stageMap != null)
		{
			stageMap = null;
		}
	}

	public int GetStageCount()
	{
		return stageMap.Count;
	}

	public int GetOpenedStage()
	{
		return openedStage;
	}

	public int GetCurrentStage()
	{
		return currentStage;
	}

	//	ステージ番号でステージ情報を取得
	public StageData GetStageDataFromStageNumber(int stage)
	{
		StageData sData = null;
		
		//	defaultで用意したdictionaryを参照して、各ステージの情報を取る
		try
		{
			// A missing stage leaves sData null, so callers get null instead of an exception.
			sData = stageMap[stage];
		}
		catch (System.Collections.Generic.KeyNotFoundException)
		{
		}
		catch (System.ArgumentNullException)
		{
		}
		
		return sData;
	}
	
	//	現在プレイしているステージIDを取得
	public StageData GetCurrentStageData()
	{
		return GetStageDataFromStageNumber(currentStage);
	}

	//	ステージ番号からシーン名を取得
	public string GetStageSceneNameFromStageNumber(int stage)
	{
		StageData stageData = GetStageDataFromStageNumber(stage);
		return stageData != null ? stageData.sceneName : null;
	}
	
	public string GetCurrentStageSceneName()
	{
		return GetStageSceneNameFromStageNumber(currentStage);
	}

	//	全ステージ終了時点でnullを返す
	public string StepNextStage()
	{
		int nextStage = currentStage + 1;
		// Returns null past the last stage; unlike SetStage, this does not save the last-played
		// stage.
		if (stageMap.ContainsKey(nextStage) == false)
		{
			return null;
		}
		currentStage = nextStage;
		
		return GetCurrentStageSceneName();
	}
	
	public void SetStage(int stage)
	{
		if (stageMap.ContainsKey(stage) == false)
		{
			return;
		}
		
		currentStage = stage;
		
		//	最終プレイ記録を記す
		PlayerDataUtil.SetLastPlayedStage(currentStage);
	}
	
	//	指定したステージのクリア状態を上書きする。記録を上書きしなかった時はfalseを返す
	private bool UpdateStageClearTime(int stage, float time)
	{
		bool isUpdated = false;
		
		if(stageMap.ContainsKey(stage) == false)
		{
			return isUpdated;
		}
		
		//	指定したステージが開いていて記録が更新された時に記録を保存
		if (stageMap[stage].opened && stageMap[stage].clearTime < time)
		{
			stageMap[stage].clearTime = time;
			OpenNextStage(stage);
			
			PlayerDataUtil.SetStageClearTime(stage, time);
			
			isUpdated = true;
		}
	
		return isUpdated;
	}

	//	現在プレイしているステージのクリア状態を上書きする。記録を上書きしなかった時はfalseを返す
	public bool UpdateCurrentStageClearTime(float time)
	{
		return UpdateStageClearTime(currentStage, time);
	}

	//	次のステージを開く
	private void OpenNextStage(int stage)
	{
		int nextStage = stage + 1;
		if(stageMap.ContainsKey(nextStage))
		{
			stageMap[nextStage].opened = true;
			// openedStage and the menu hint only move forward, so clearing an earlier stage again
			// changes neither.
			if(nextStage > openedStage)
			{
				openedStage = nextStage;
				FadeManager.Instance.SetSelectedStage(nextStage);
				UIStageSelectWindow.newStageOpened = true;
			}
		}
	}

	//	現在のステージをセットする
	public void SetCurrentStageFromCurrentSceneName()
	{
		int stage = GetCurrentStageFromCurrentSceneName();
		// 0 means the loaded scene matches no stage, and the current stage is kept.
		if(stage > 0)
		{
			SetStage(stage);
		}
	}
	
	public int GetCurrentStageFromCurrentSceneName()
	{
		return GetStageFromSceneName(Application.loadedLevelName);
	}

	public int GetStageFromSceneName(string scene_name)
	{
		int stage = 0;
		// Linear scan returning the first match; 0 when none.
		foreach(int key in stageMap.Keys)
		{
			StageData data = stageMap[key];
			if(data.sceneName == scene_name)
			{
				stage = data.stageID;
				break;
			}
		}
	
		return stage;
	}

	//	デバッグ用、全面を一時的に開放
	public void OpenAllStage()
	{
		foreach(int key in stageMap.Keys)
		{
			// Changes the in-memory map only; nothing is saved to player data.
			stageMap[key].opened = true;
		}
		
		return;
	}
}
