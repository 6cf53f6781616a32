using UnityEngine;

/// <summary>
/// プレイヤーの自動歩行。SlipFloorタグの床の上ではすべる。
/// </summary>
public class PlayerAutoWalk : AutoWalk
{
	private const string SLIP_FLOOR_TAG = "SlipFloor";

	private void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == SLIP_FLOOR_TAG)
		{
			IncrementSlipCount(col.gameObject);
		}
	}

	private void OnCollisionExit2D(Collision2D col)
	{
		if (col.gameObject.tag == SLIP_FLOOR_TAG)
		{
			DecrementSlipCount(col.gameObject);
		}
	}
}
