/*
 * Singleton that survives scene loads and fades the whole screen between scenes. Awake removes
 * duplicate components, then builds a 1x1 texture in the fade color, which OnGUI stretches over
 * the screen at fadeAlpha while a fade runs. LoadLevel starts TransScene, which raises alpha from
 * 0 to 1 over the interval, loads the scene, hides the ad banner, logs an event, and then lowers
 * alpha back to 0. It also carries stage-menu hints across scenes; the GetAndReset getters hand
 * each value out once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	#region Constant
	public const float DEFAULT_FADE_TIME = 0.75f; //Scene切替時にFadeInOutするDefaultの時間
	#endregion

	Texture2D texture; //フェードに使用するテクスチャ
	[SerializeField]
	Color color = Color.white; //フェードの色（デフォ白）
	[SerializeField]
	string emptyScene = "Empty";
	float fadeAlpha; //透明度
	bool isFading;

	//ステージ選択のパネルを強制的に表示
	bool isForceStageSelect;
	//ステージ選択パネルを強制表示する時、選択状態にしておくステージ番号
	int selectedStage;
	//ステージ選択パネルを強制表示した時、NEXTにフォーカスしておくステージ番号
	int selectedNextStage;
	
	//	Loading中にSpace押して即ステージメニューに戻った時にfalseで初期化すレバ
	bool isShowStage;

	public void Awake()
	{
		if(this != SingletonMonoBehaviour<FadeManager>.Instance)
		{
			// Only this component is destroyed, not its GameObject.
			Destroy(this);
			return;
		}

		//DontDestroy Scene切り替えで消えないことを表す属性
		DontDestroyOnLoad(gameObject);

		//フェード用テクスチャを作成
		texture = new Texture2D(1, 1, TextureFormat.RGB24, false);

		for (int i = 0; i < texture.height; i++)
		{
			for (int j = 0; j < texture.width; j++)
			{
				texture.SetPixel(j, i, color);
			}
		}

		texture.Apply();
		isForceStageSelect = false;
	}

	//フェード用テクスチャを乗っける
	public void OnGUI()
	{
		if (!isFading)
			return;

		//フェードマネージャのα値をGUIに反映させる
		GUI.color = new Color(color.r, color.g, color.b, fadeAlpha);

		//フェードマネージャで全画面テクスチャ表示
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
	}

	public void LoadLevel(string scene, float interval = FadeManager.DEFAULT_FADE_TIME)
	{
		//フェード中なら何もしない
		if (isFading)
		{
			// Requests made during a fade are dropped, not queued.
			return;
		}

		if(scene == null)
		{
			// A null scene means a return to the stage menu with the selection panel forced open.
			scene = GameManager.Instance.GetStageSelectSceneName();
			SetForceStageSelect(true);
		}
		
		StartCoroutine(TransScene(scene, interval));
	}

	IEnumerator TransScene(string scene, float interval)
	{
		isFading = true;

		//だんだん暗く
		float time = 0f;
		while (time <= interval)
		{
			// Alpha is time/interval, so 0.375 s into a 0.75 s fade gives 0.5.
			fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
			time += Time.deltaTime;

			// Yields once per frame, so the fade follows frame time.
			yield return 0;
		}

		//シーン切り替え
		Application.LoadLevel(scene);
		
		//AdMobを非表示
		SingletonBase<TAAdMobManager>.Instance.Hide();

		FlurryManager.logEvent(scene + " Start");

		//だんだん明るく
		time = 0f;
		while (time <= interval)
		{
			fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
			time += Time.deltaTime;

			yield return 0;
		}

		isFading = false;
	}

	public bool IsForceStageSelect()
	{
		return isForceStageSelect;
	}
	
	public void SetForceStageSelect(bool is_force_stage_select)
	{
		isForceStageSelect = is_force_stage_select;
	}

	public int GetAndResetSelectedStage()
	{
		int ret = selectedStage;
		// Reset to 0 after reading, so a second call returns 0.
		selectedStage = 0;
		
		return ret;
	}
	
	public void SetSelectedStage(int stage)
	{
		selectedStage = stage;
	}

	public int GetAndResetSelectedNextStage()
	{
		int ret = selectedNextStage;
		selectedNextStage = 0;
		
		return ret;
	}
	
	public void SetSelectedNextStage(int stage)
	{
		selectedNextStage = stage;
	}

	public bool GetAndResetShowStage()
	{
		bool ret = isShowStage;
		
		isShowStage = false;
		
		return ret; 
	}

	public void SetShowStage()
	{
		isShowStage = true;
	}
}
