/*
 * Moves an object back and forth between its start position and a target along a triangle wave of
 * the clock pastTime. Play, Reverse and Skip change the clock by 1x, -1x and 2x the frame delta.
 */
using UnityEngine;

public class Elevator : TimelineObjectBase {

	public Transform target;
	public float moveTime;

	private float pastTime;
	private float maxTime;

	private Vector3 startPosition;
	private Vector3 diffPosition;

	void Start() {
		this.maxTime = this.moveTime * 2f;
		this.pastTime = 0;

		this.startPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);

		if (this.target != null) {
			this.diffPosition = (this.target.position - this.startPosition);
		} else {
			this.diffPosition = Vector3.zero;
		}
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();

		// Wraps pastTime into one cycle of length maxTime; a single add or subtract is enough
		// while a step moves it less than a full cycle.
		if(pastTime < 0f) {
			pastTime += maxTime;
		}
		else if(pastTime > maxTime) {
			pastTime -= maxTime;
		}

		// Example: moveTime 2 gives maxTime 4; pastTime 3 gives p = 1, halfway back toward the
		// start.
		float p = (pastTime < moveTime ? pastTime : maxTime - pastTime);
		Vector3 diff = p / moveTime * diffPosition;

		transform.position = startPosition + diff;
	}

	protected override void Reset()
	{
		this.pastTime = 0f;
	}

	protected override void Play()
	{
		this.pastTime += Time.deltaTime;
	}

	protected override void Reverse()
	{
		this.pastTime -= Time.deltaTime;
	}

	protected override void Stop()
	{
	}

	protected override void Skip()
	{
		this.pastTime += Time.deltaTime * 2f;
	}
}
