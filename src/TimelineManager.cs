/*
 * Holds the global time mode shared by every timeline object and applies it to Unity's timeScale.
 * FORWARD runs at 2 and every other mode at 1, so fast-forward doubles Time.deltaTime and the
 * physics steps per real second.
 */
using UnityEngine;

public class TimelineManager : SingletonBase<TimelineManager> {

	public enum TimeStatus
	{
		NONE,
		NORMAL,
		REVERSE,
		STOP,
        FORWARD
	};

	private TimeStatus timeStatus = TimeStatus.NORMAL;

    public const float FORWARD_TIMESCALE = 2.0f;
    public const float NORMAL_TIMESCALE = 1.0f;

	public TimeStatus GetStatus()
	{
		return timeStatus;
	}

	public void SetStatus(TimeStatus status)
	{
		// 現在と同じステータスを設定した場合は、通常状態に戻す
		if(timeStatus == status) {
			status = TimeStatus.NORMAL;
		}

		timeStatus = status;

        if (timeStatus == TimeStatus.FORWARD) {
            Time.timeScale = FORWARD_TIMESCALE;
        } else {
            Time.timeScale = NORMAL_TIMESCALE;
        }
	}

	public void SetStatusNormal()
	{
		timeStatus = TimeStatus.NORMAL;
        Time.timeScale = NORMAL_TIMESCALE;
	}

    public bool IsStatusForwarding()
    { 
        return timeStatus == TimeStatus.FORWARD;
    }

    public bool IsStatusNormal() {
		return timeStatus == TimeStatus.NORMAL;
	}

	public bool IsStatusReversing()
	{
		return timeStatus == TimeStatus.REVERSE;
	}

	public bool IsStatusStopping()
	{
		return timeStatus == TimeStatus.STOP;
	}
}
