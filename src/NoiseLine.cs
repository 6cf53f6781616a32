/*
 * Cycles through a list of noise objects while the timeline is forwarding or reversing. It shows
 * one pattern at a time and advances after every intervalSec seconds; otherwise it hides the
 * pattern currently shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoiseLine : MonoBehaviour
{
#region Unity標準メソッド
	private void Update()
	{
		if (TimelineManager.Instance.IsStatusForwarding() || TimelineManager.Instance.IsStatusReversing())
		{
			PlayNoise();
		}
		else
		{
			StopNoise();
		}
	}
#endregion

#region 通常メソッド
	private void PlayNoise()
	{
		isPlaying = true;
		elapsedSec += Time.deltaTime;
			if ( elapsedSec < intervalSec )
		{
				return;
		}

		++currPatternIndex;
		if ( currPatternIndex >= patterns.Count )
		{
			currPatternIndex = 0;
		}

		// This is the index before the current one, with wrap-around. With 3 patterns and the
		// current index at 0, it is 2, so the pattern shown last is turned off.
		int prevPatternIndex = currPatternIndex == 0 ? patterns.Count - 1 : currPatternIndex - 1;

		patterns[currPatternIndex].SetActive(true);
		patterns[prevPatternIndex].SetActive(false);

		elapsedSec = 0f;	
	}

	private void StopNoise()
	{
		if (isPlaying)
		{
			// Only the current pattern is hidden, since the cycle leaves only that one active.
			patterns[currPatternIndex].SetActive(false);
		}
		isPlaying = false;
	}


	private void ShowSingleNoise()
	{
		if ( isPlaying )
		{
			return;
		}

		isPlaying = true;
		// Random.Range with ints excludes the upper bound, so this picks from 0 to Count - 1.
		currPatternIndex = Random.Range(0, patterns.Count);
		patterns[currPatternIndex].SetActive(true);
	}
#endregion

#region 通常変数
	[SerializeField]
	private List<GameObject> patterns;
	[SerializeField]
	private float            intervalSec;
	private float            elapsedSec;
	private bool             isPlaying;
	private int              currPatternIndex;
#endregion
}
