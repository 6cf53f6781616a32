/*
 * Records a physics body's positions while time runs forward and plays them back in reverse. Play
 * and Skip both go through PlayInner, which makes the body dynamic and appends a snapshot. Reverse
 * and Stop make it kinematic so physics does not fight the restored transform, and Reverse pops
 * one snapshot per step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimelineBlock : TimelineObjectBase {

	List<TimelineData> timelineList = null;

	public override void Awake()
	{
		base.Awake();
		
		this.timelineList = new List<TimelineData> ();
	}

	void Start()
	{
		// Clears any history and re-enables physics, so recording starts from the scene's initial
		// state.
		this.Reset();
	}

	protected virtual void RecordPosition()
	{
		TimelineData lastTimelineData = this.timelineList.Count > 0 ? this.timelineList[this.timelineList.Count - 1] : null;
		TimelineData newData = TimelineData.Create(this.transform);

		// 前回のデータとほぼ一致する場合は、状態の更新を無視する
		// 移動後に反転した時に小数点誤差でカウントが増えないようにする
		bool isAdd = true;
        if (lastTimelineData != null)
        {
            Vector3 positionDiff = newData.position - lastTimelineData.position;

            positionDiff.x = positionDiff.x > 0 ? positionDiff.x : -positionDiff.x;
            positionDiff.y = positionDiff.y > 0 ? positionDiff.y : -positionDiff.y;
            positionDiff.z = positionDiff.z > 0 ? positionDiff.z : -positionDiff.z;

            // Example: a move of 0.0005 on every axis is not recorded, while a move of 0.002 on
            // any axis is.
            if (positionDiff.x < 0.001f && positionDiff.y < 0.001f && positionDiff.z < 0.001f)
            {
                isAdd = false;
            }
        }
		
		if (isAdd) {
			this.timelineList.Add(newData);
		}
	}

	protected override void Reset()
	{
		this.timelineList.Clear();

		// playerがぶつかった時に自然に動きが止まるように
		// 鳥は無くていいんだけど、今は岩と判定区別できない
		this.rigidbody2D.isKinematic = false;
	}
	
	protected override void Play()
	{
		this.PlayInner();
	}
	
	protected override void Reverse()
	{
		this.rigidbody2D.isKinematic = true;
		
		int index = this.timelineList.Count - 1;
		if (index < 0) {
			return;
		}
		
		TimelineData data = this.timelineList[index];
		
		this.transform.position = data.position;
		this.transform.rotation = data.rotation;
		
		// Entries here are never counted up, so each one is restored for exactly one reverse step
		// and then removed.
		if (data.DecreaseCount() <= 0) {
			this.timelineList.RemoveAt(index);
		}
	}

	protected override void Stop()
	{
		this.rigidbody2D.isKinematic = true;
	}
	
	protected override void Skip()
	{
		this.PlayInner();
	}

	// タイムラインが通常時と同じ時に動作する処理
	protected virtual void PlayInner()
	{
		this.rigidbody2D.isKinematic = false;
		
		this.RecordPosition();
	}
}
