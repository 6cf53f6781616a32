/*
 * A TimelineBlock that stays frozen until the player has passed startPosition on x; only after
 * that do play and fast-forward make it dynamic and record positions.
 */
using UnityEngine;

public class TimelineBlock2 : TimelineBlock {
	public Transform startPosition;
	
	protected Transform player;

	public override void Awake()
	{
		base.Awake();

		// 必ず Player という名前のオブジェクトがある前提
		this.player = GameObject.Find("Player").transform;

		// playerがぶつかった時に自然に動きが止まるように
		// 鳥は無くていいんだけど、今は岩と判定区別できない
		rigidbody2D.isKinematic = true;
	}

	protected override void PlayInner()
	{
		// Without a player or a start marker, play and fast-forward leave the body as it is and
		// record nothing.
		if (this.player == null || this.startPosition == null) {
			return;
		}
		
		// playerが開始位置を越えたら動き出す
		if (this.player.position.x > this.startPosition.position.x) {
			this.rigidbody2D.isKinematic = false;
			this.RecordPosition();
		} else {
			this.rigidbody2D.isKinematic = true;
		}
	}
}
