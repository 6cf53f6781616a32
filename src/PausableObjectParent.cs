/*
 * Each LateUpdate compares the game's pause state with the last state applied, and acts only when
 * it changes. Pausing records and disables every enabled script and Animator on this object and
 * its children, except itself. It then saves each child Rigidbody2D's velocity and kinematic flag,
 * and holds the body still. Resuming re-enables only the recorded components, puts back the saved
 * values, and then empties all three records.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ポーズの影響を受ける親オブジェクト。ポーズ中は配下のスクリプトとアニメーターを止め、剛体をその場に留める。
/// ポーズが解けたら、止めたものだけを元に戻す。コライダーはそのままなので、乗っているものは足場から落ちない。
/// </summary>
public class PausableObjectParent : MonoBehaviour
{
	//	ポーズを反映しているかどうか
	private bool isPaused;

	//	止めたスクリプトとアニメーター
	private List<Behaviour> stoppedBehaviours = new List<Behaviour>();

	//	留めた剛体の、留める前の速度
	private Dictionary<Rigidbody2D, RigidbodyVelocity> heldVelocities = new Dictionary<Rigidbody2D, RigidbodyVelocity>();

	//	留めた剛体の、留める前のkinematic状態
	private Dictionary<Rigidbody2D, bool> heldKinematics = new Dictionary<Rigidbody2D, bool>();

	//	ほかのスクリプトのUpdateで切り替わったポーズを、同じフレームのうちに反映する
	private void LateUpdate()
	{
		bool pausing = GameManager.Instance.IsPausing();
		if(pausing == isPaused)
		{
			return;
		}
		isPaused = pausing;

		if(pausing)
		{
			Pause();
		}
		else
		{
			Resume();
		}
	}

	private void Pause()
	{
		// Components that were already disabled are left out, so Resume does not turn on anything
		// that was off before the pause.
		stoppedBehaviours = GetComponentsInChildren<MonoBehaviour>().Cast<Behaviour>().Concat(GetComponentsInChildren<Animator>())
			.Where(behaviour => behaviour != this && behaviour.enabled).ToList();
		foreach(Behaviour behaviour in stoppedBehaviours)
		{
			behaviour.enabled = false;
		}

		foreach(Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
		{
			heldVelocities[body] = new RigidbodyVelocity(body);
			heldKinematics[body] = body.isKinematic;
			// A kinematic body with zero velocity keeps its place against gravity. The two
			// dictionaries are filled together, so Resume can look up each body's flag by the same
			// key.
			body.isKinematic = true;
			body.velocity = Vector2.zero;
			body.angularVelocity = 0f;
		}
	}

	private void Resume()
	{
		foreach(Behaviour behaviour in stoppedBehaviours)
		{
			behaviour.enabled = true;
		}

		foreach(KeyValuePair<Rigidbody2D, RigidbodyVelocity> held in heldVelocities)
		{
			held.Key.isKinematic = heldKinematics[held.Key];
			held.Key.velocity = held.Value.velocity;
			held.Key.angularVelocity = held.Value.angularVelocity;
		}

		stoppedBehaviours.Clear();
		heldVelocities.Clear();
		heldKinematics.Clear();
	}
}
