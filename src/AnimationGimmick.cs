/*
 * Drives a single legacy Animation clip by hand from a timeline clock instead of letting it play.
 * Awake freezes the clip at speed zero, Reverse and Skip move pastTime, and each FixedUpdate
 * writes pastTime into the clip's time.
 */
using UnityEngine;

public class AnimationGimmick : TimelineObjectBase {

	AnimationState animationState = null;

	float pastTime;
	float maxTime;

	public override void Awake()
	{
		base.Awake();
		
		// 1アニメーションのみ前提
		foreach (AnimationState state in animation) {
			animationState = state;
			break;
		}
		
		if (animationState != null) {
			maxTime = animationState.length;
			animationState.speed = 0f;
		}
		else {
			maxTime = 0f;
		}
	}

	protected override void Reset()
	{
		this.pastTime = 0f;
		if (this.animationState == null) {
			return;
		}
		this.animationState.time = 0f;
		this.animationState.speed = 0f;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		UpdateAnimation();
	}

	protected override void Reverse()
	{
		// Rewinds at twice the frame delta but never below zero, the clip's first frame.
		pastTime -= Time.deltaTime * 2f;

		if (pastTime < 0f) {
			pastTime = 0f;
		}
	}

	protected override void Skip()
	{
		pastTime += Time.deltaTime;
		
		if (pastTime > maxTime) {
			pastTime = maxTime;
		}
	}

	protected virtual void UpdateAnimation()
	{
		if (animationState == null) {
			return;
		}
		
		animationState.time = pastTime;
	}
}
