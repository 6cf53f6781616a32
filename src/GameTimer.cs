/*
 * Counts down gameTimeLimitSecs, shows the whole seconds left, rounded up, in a UI Text, and kills
 * the player once when the count reaches zero. Counting pauses while GameManager reports pause,
 * clear or game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour {
	public GameObject player;
	public GameObject timerText;
	public int gameTimeLimitSecs;
	private float remainingSecs;
	private bool timeOvered;

	void Start()
	{
		StartTimer();
	}

	void StartTimer()
	{
		remainingSecs = gameTimeLimitSecs;
		timeOvered = false;
		ChangeTimerText();
	}

	void Update()
	{
		// Time-over fires once; timeOvered keeps Die from being called again.
		if(remainingSecs <= 0f && !timeOvered)
		{
			ChangeTimerText();
			player.GetComponent<PlayerImuta>().Die(true);
			timeOvered = true;
			return;
		}
		
		if(GameManager.Instance.IsPausing() 
			|| GameManager.Instance.IsStageCleared()
			|| GameManager.Instance.IsGameOvered())
		{
			return;
		}

		float timeToSub = Time.timeScale != 1f ?
			(Time.deltaTime / Time.timeScale) : Time.deltaTime;
			
		remainingSecs -= timeToSub;

		ChangeTimerText();
	}

	bool ChangeTimerText()
	{
		// The Text must always hold an integer, since int.Parse reads it back each call.
		int nowNum = int.Parse(timerText.GetComponent<Text>().text);
		// Rounds up, so 4.2 shows 5 and -0.3 shows 0.
		int remNum = (int)Mathf.Ceil(remainingSecs);
		
		if(nowNum != remNum)
		{
			timerText.GetComponent<Text>().text = remNum.ToString();
		}

		// True only on the step where the display goes from 1 to 0.
		return nowNum == 1 && remNum == 0;
	}
}
