/*
 * Grows a mushroom stem from its base toward a target by stretching the Core child vertically and
 * lifting the Top child, the cap, as the stem grows. pastTime is the clock: Skip raises it at 1x
 * the delta up to scaleTime, and Reverse lowers it at 2x down to zero. Each FixedUpdate turns the
 * clock into a stem length.
 */
using UnityEngine;

public class Mushroom : TimelineObjectBase {

	// 足場となるオブジェクト（辿り着く位置）
	public Transform target;

	// 茎のスケール操作時間
	public float scaleTime = 1f;

	private GameObject top;
	private GameObject core;

	private float pastTime;
	private float length;
	private float spriteSizeY;
	private Vector3 firstTopPosition;
	private Vector3 firstCorePosition;

	public override void Awake()
	{
		base.Awake();

		// Top, Core and the two named sprites under Top must exist, or Awake throws when it reads
		// gameObject from the missing child.
		top = this.transform.FindChild("Top").gameObject;
		core = this.transform.FindChild("Core").gameObject;

		// キノコの茎の基準となる大きさ
		this.spriteSizeY = core.GetComponent<SpriteRenderer>().bounds.size.y;

		// 頭の位置初期設定
		firstTopPosition = new Vector3(top.transform.localPosition.x, top.transform.localPosition.y, top.transform.localPosition.z);
		firstCorePosition = new Vector3(core.transform.localPosition.x, core.transform.localPosition.y, core.transform.localPosition.z);

		// 茎の長さ計算
		float capSizeY =  top.transform.FindChild("stemTopAlt").gameObject.GetComponent<SpriteRenderer>().bounds.size.y
						+ top.transform.FindChild("shroomRedAltMidAlt").gameObject.GetComponent<SpriteRenderer>().bounds.size.y;
		// The growth needed to reach the target is the height difference, minus the cap height
		// scaled by this object's y scale, minus the core's starting local offset.
		if (target != null) {
			this.length = (target.transform.position.y - transform.position.y)
						- capSizeY * transform.localScale.y
						- core.transform.localPosition.y;
		} else {
			this.length = base.transform.position.y + 1;
		}
		
		// スケール操作時間設定
		if (this.scaleTime <= 0f) {
			this.scaleTime = 1f;
		}

		this.pastTime = 0f;
	}

	protected override void Reset()
	{
		this.pastTime = 0f;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// The core's y scale becomes 1 plus the grown length in scaled sprite heights. Example:
		// length 3, spriteSizeY 1, scale 1 and p 0.5 give a y scale of 2.5 and a growth diffMoveY
		// of 1.5, so the core rises 0.75 and the cap 1.5.
		UpdateLength();
	}

	protected override void Reverse()
	{
		pastTime -= Time.deltaTime * 2f;
		
		if (pastTime < 0f) {
			pastTime = 0f;
		}
	}

	protected override void Skip()
	{
		pastTime += Time.deltaTime;
		
		if (pastTime > this.scaleTime) {
			pastTime = this.scaleTime;
		}
	}

	// 茎長さ計算更新
	protected virtual void UpdateLength()
	{
		// 時間の割合（最大値は１）
		float p = pastTime / this.scaleTime;

		// スケールの長さ
		float diffSizeY = (this.length * p) / (this.spriteSizeY * this.transform.localScale.y) + 1f;

		// スケールの変更
		core.transform.localScale = new Vector3(1, diffSizeY, 1);

		// スケール操作分の移動量
		float diffMoveY = (core.transform.localScale.y - 1f) * this.spriteSizeY;

		// 茎が伸びた分だけ頭部を動かす
		core.transform.localPosition = new Vector3(this.firstCorePosition.x, this.firstCorePosition.y + (diffMoveY * 0.5f) / this.transform.localScale.y, this.firstCorePosition.z);
		// The cap moves by the full growth while the core moves by half of it, so the cap follows
		// the stretched stem's top.
		top.transform.localPosition = new Vector3(this.firstTopPosition.x, this.firstTopPosition.y + diffMoveY, this.firstTopPosition.z);
	}
}
