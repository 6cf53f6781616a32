using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;

public class UITimeGauge : MonoBehaviour {
	#region Define
	const float DEFAULT_LIMIT_TIME = 120.0f;				// Default maximum time.
	#endregion

	#region Property
	// Maximum time.
	[SerializeField] float maxValue = DEFAULT_LIMIT_TIME;
	// Last time.
	float currentValue;
	#endregion

	#region Member Variables
	// Image UI
	[SerializeField] Image redGauge;
	[SerializeField] Image yellowGauge;

	[SerializeField] Text text;
	// The red gauge is shown while the time is smaller than this number of sec.
	[SerializeField] int redGaugeSec = 20;

	// Player references.
	PlayerImuta imuta;
	ImutaSpineAnimationController anim;
	// Whether the pinch animation has been triggered.
	bool pinched;
	#endregion

	#region MonoBehaiviour Methods
	// Use this for initialization
	public virtual void Awake()
	{
		// A non-positive limit falls back to 120 s, so GetGaugeRate and SetRedGaugeSec never
		// divide by zero or a negative maximum.
		maxValue = (maxValue <= 0)? DEFAULT_LIMIT_TIME : maxValue;

		currentValue = maxValue;
		if(yellowGauge != null)	yellowGauge.fillAmount = 1.0f;

		SetRedGaugeSec(redGaugeSec);

		GameObject player = GameObject.Find("Player");
		if(player != null){
			imuta = player.GetComponent<PlayerImuta>();
			anim = player.GetComponent<ImutaSpineAnimationController>();
		}
	}
	
	// Called at a fixed time step.
	public virtual void FixedUpdate()
	{
		GameManager gameMgr = GameManager.Instance;
		if(!gameMgr.IsPausing() && !gameMgr.IsGameOvered() && !gameMgr.IsStageCleared()){
			// Dividing by timeScale turns the scaled step into real seconds, e.g. a 0.02 step at
			// timeScale 0.5 counts as 0.04.
			float delta = Time.deltaTime / Time.timeScale;	// Measure real elapsed-time, Ignore time scale.
			DecreaseTime(delta);
		}

		// The display refreshes even while paused or after the run ends, so the clamped zero is
		// still shown.
		UpdateGauge();
		UpdateText();
	}
	#endregion

	#region Count Methods
	/// <summary>
	/// Increase the time. It's called when the initial speed or the time user aquires is managed.
	/// </summary>
	/// <param name="val">Value.</param>
	public virtual void IncreaseTime(float val)
	{
		currentValue += val;
		// Capped so the gauge rate never exceeds 1.
		if (currentValue > maxValue) {
			currentValue = maxValue;
		}
	}

	/// <summary>
	/// Decrese the time. It's for the time decreases by time passes.
	/// </summary>
	/// <param name="delta">Delta.</param>
	public virtual void DecreaseTime(float delta)
	{
		currentValue -= delta;
		// The pinch fires once. The flag is never cleared here, so adding time back above
		// redGaugeSec does not rearm it.
		if (!pinched && currentValue < redGaugeSec) {
			// Pinch (red gauge mode)
			if (anim != null) {
				anim.SetPinched();
			}
			pinched = true;
		}
		// Clamped so the text and gauge rate never go below zero.
		if (currentValue < 0) {
			// Game over
			currentValue = 0;
			if (imuta != null) {
				imuta.Die(true);
			}
		}
	}
	#endregion

	#region Gauge Management Methods
	/// <summary>
	/// Updates the gauge value.
	/// </summary>
	void UpdateGauge()
	{
		// Normal mode gauge.
		float val = GetGaugeRate();
		if(yellowGauge != null) yellowGauge.fillAmount = val;
		// For red gauge is smaller to show what time will be come. 
		if(redGauge != null && redGauge.fillAmount > val){
			redGauge.fillAmount = val;
		}
	}

	/// <summary>
	/// Updates the text value.
	/// </summary>
	void UpdateText()
	{
		if(text == null){
			return;
		}

		string timeText = currentValue.ToString("F2");
		text.text = timeText;
	}
	#endregion

	#region Accessor Methods
	/// <summary>
	/// Sets the current time(extra gauge increasing method).
	/// </summary>
	/// <param name="sec">Time.</param>
	public void SetCurrentTime(float sec)
	{
		// Not clamped, so the rate can go above 1 or below 0.
		currentValue = sec;
	}

	/// <summary>
	/// Gets the current time.
	/// </summary>
	/// <returns>The current time.</returns>
	public float GetCurrentTime()
	{
		return currentValue;
	}
	public float GetMaxTime()
	{
		return maxValue;
	}

	/// <summary>
	/// Gets the gauge rate.
	/// </summary>
	/// <returns>The gauge rate.</returns>
	public float GetGaugeRate()
	{
		return currentValue / maxValue;
	}

	/// <summary>
	/// Gets the current score. For future, to inherit a class. Better not to be here?
	/// </summary>
	/// <returns>The current score.</returns>
	public int GetCurrentScore()
	{
		return StageData.GetScore(currentValue);
	}

	void SetRedGaugeSec(int red_gauge_sec)
	{
		if(redGauge != null){
			// Fills the red gauge to the danger share of the bar, e.g. 20 / 120 ≈ 0.167.
			redGauge.fillAmount = red_gauge_sec / maxValue;
		}
	}
	#endregion
}
