using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージメニューのボタン（StageSelecButton/StageButtonN）。星の数と開放状態を表示し、
/// 開いているステージのボタンを押すとステージ選択ウィンドウを開く。
/// </summary>
public class StageButtonManager : MonoBehaviour
{
#region Unity標準メソッド
	private void Awake()
	{
		buttonRoot = GameObject.Find("StageSelecButton").transform;

		StageManager stageMgr = SingletonBase<StageManager>.Instance;
		for ( int stage = 1; stage <= stageMgr.GetStageCount(); stage++ )
		{
			Transform button = buttonRoot.FindChild("StageButton" + stage);
			StageData data = stageMgr.GetStageDataFromStageNumber(stage);
			if ( button == null || data == null )
			{
				continue;
			}

			// 開いていないステージは星を出さない
			int starCount = data.opened ? data.GetStarCount() : 0;
			for ( int i = 1; i <= 3; i++ )
			{
				button.FindChild("Stars").FindChild("star" + i).gameObject.SetActive(i <= starCount);
			}

			Button uiButton = button.GetComponent<Button>();
			if ( uiButton != null )
			{
				uiButton.interactable = data.opened;
				int buttonStage = stage;
				uiButton.onClick.AddListener(() => OnPushStageButton(buttonStage));
			}
		}
	}
#endregion

#region 通常メソッド
	public void OnPushStageButton( int stage )
	{
		StageData data = SingletonBase<StageManager>.Instance.GetStageDataFromStageNumber(stage);
		if ( data == null || !data.opened )
		{
			return;
		}

		stageSelectWindow.AppearWindow(data);
	}

	/// <summary>
	/// FadeManagerで選択されたステージのボタン。選択がなければ現在のステージのボタン。
	/// </summary>
	public GameObject GetSelectedStageButton()
	{
		int stage = SingletonMonoBehaviour<FadeManager>.Instance.GetAndResetSelectedStage();
		if ( stage == 0 )
		{
			stage = SingletonBase<StageManager>.Instance.GetCurrentStage();
		}

		Transform button = buttonRoot.FindChild("StageButton" + stage);
		return button != null ? button.gameObject : null;
	}
#endregion

#region 通常変数
	[SerializeField]
	private UIStageSelectWindow stageSelectWindow;
	private Transform buttonRoot;
#endregion
}
