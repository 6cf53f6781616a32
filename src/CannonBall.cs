/*
 * A projectile that records its path while time runs normally and retraces it when time is
 * reversed. Play pushes a TimelineData snapshot each physics step, merging identical frames into a
 * count. Reverse pops snapshots and restores position, rotation and velocity, and Stop freezes the
 * body by making it kinematic. Any collision makes the owning Cannon fire again and then destroys
 * this ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonBall : TimelineObjectBase {

	private GameObject parentCannon = null;
	List<TimelineData> timelineList = null;

	// 一時停止したか
	bool isPaused = false;
	bool isReversed = false;

	// 初期速度
	Vector2 initialVelocity = new Vector2(0, 0);

	public override void Awake()
	{
		base.Awake();
		
		this.timelineList = new List<TimelineData>();
	}
	
	// 砲弾を出したキャノン
	public void SetParentCannon(GameObject parentCannon) {
		this.parentCannon = parentCannon;
	}

	public void Shoot(Vector2 velocity)
	{
		// Kept so Play can reapply it while no history exists yet.
		initialVelocity = velocity;
		rigidbody2D.velocity = velocity;
	}

	public override void OnCollisionEnter2D(Collision2D c)
	{
		base.OnCollisionEnter2D(c);

		// SetParentCannon must have run first; the next ball is spawned before this one is
		// destroyed.
		this.parentCannon.GetComponent<Cannon>().CannonBallVanished();
		this.Reset();
		Destroy(base.gameObject);
	}

	protected virtual void RecordPosition()
	{
		TimelineData lastTimelineData = timelineList.Count > 0 ? timelineList[timelineList.Count - 1] : null;
		TimelineData newData = TimelineData.Create(this.transform);
		
		// An unmoved frame only bumps the last entry's count, so a ball resting for 10 steps costs
		// one entry with count 9.
		if (lastTimelineData != null
		    && lastTimelineData.position == newData.position
		    && lastTimelineData.rotation == newData.rotation) {
			lastTimelineData.IncreaseCount();
		}
		else {
			this.timelineList.Add(newData);
		}
	}

	protected override void Reset()
	{
		this.timelineList.Clear();
		this.rigidbody2D.isKinematic = false;
	}

	protected override void Play()
	{
        // 最初の状態だったら初速度をセット
		if (this.timelineList.Count <= 0) {
            rigidbody2D.velocity = initialVelocity;
        }

		rigidbody2D.isKinematic = false;
		
		// After a pause or rewind, velocity comes from the newest remaining snapshot, so motion
		// resumes from where the timeline stands.
		if (this.isPaused) {
			if (this.timelineList.Count > 0) {
				rigidbody2D.velocity = this.timelineList[this.timelineList.Count - 1].velocity;
			}
			this.isPaused = false;
		}
		
		if (this.isReversed) {
			if (this.timelineList.Count > 0) {
				rigidbody2D.velocity = this.timelineList[this.timelineList.Count - 1].velocity;
			}
			this.isReversed = false;
		}
		
		this.RecordPosition();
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
		this.rigidbody2D.velocity = data.velocity;
		
		this.isReversed = true;
		
		// An entry goes only once its count drops below zero, so an entry with count 2 is restored
		// for three reverse steps.
		if (data.DecreaseCount() < 0) {
			this.timelineList.RemoveAt(index);
		}
	}
	
	protected override void Stop()
	{
		this.rigidbody2D.isKinematic = true;
		
		this.isPaused = true;
	}
	
	protected override void Skip()
	{
		this.rigidbody2D.isKinematic = false;
		
		this.RecordPosition();
	}

}
