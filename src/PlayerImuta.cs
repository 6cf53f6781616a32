using UnityEngine;

/// <summary>
/// プレイヤー。ゴールでクリア、タイムアウトかダメージブロックで一度だけ死亡する（クリア後は死なない）。
/// </summary>
public class PlayerImuta : MonoBehaviour
{
	private bool isCleared;
	private bool isDead;

	public void SetCleared()
	{
		isCleared = true;
	}

	//	without_dead_effect: タイムアウト時はtrue、死亡演出なし
	public void Die(bool without_dead_effect)
	{
		if (isCleared || isDead)
		{
			return;
		}
		isDead = true;

		//	歩きを止める
		PlayerAutoWalk autoWalk = GetComponent<PlayerAutoWalk>();
		autoWalk.Stop();
		autoWalk.enabled = false;

		if (without_dead_effect)
		{
			GameManager.Instance.ResetSceneWithoutDeadEffect();
		}
		else
		{
			GameManager.Instance.ResetSceneWithDeadEffect();
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.tag == "Goal")
		{
			GameManager.Instance.ResetSceneWithGoal();
		}
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.GetComponent<Damager>() != null)
		{
			Die(false);
		}
	}
}
