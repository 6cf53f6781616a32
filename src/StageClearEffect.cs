using UnityEngine;
using System.Collections;

/// <summary>
/// ステージクリアのテキスト（子オブジェクト）を表示し、showTime秒後にリザルトを始める。
/// </summary>
public class StageClearEffect : MonoBehaviour
{
	[SerializeField]
	private float showTime = 1.5f;

	public void ExecuteStageClearEffect()
	{
		StartCoroutine(ShowClearText());
	}

	IEnumerator ShowClearText()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}

		float time = 0f;
		while (time < showTime)
		{
			time += Time.deltaTime;
			yield return 0;
		}

		GameManager.Instance.OnStageClearedTextShown();
		GameObject.Find("UICanvas").GetComponent<ScoreCountEffect>().ExecuteScoreCountEffect();
	}
}
