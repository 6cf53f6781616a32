using UnityEngine;

/// <summary>
/// Base of the scenery controllers beside treeController: each has its own static flags, reset on Start,
/// which set its Animator's speed every frame. Reversed runs backwards, stopped holds, forward runs fast.
/// </summary>
public abstract class SceneryController : MonoBehaviour {

	private Animator animator;

	protected virtual void Start () {
		animator = GetComponent<Animator>();
		ResetFlags();
	}

	protected virtual void Update () {
		animator.speed = GetSpeed();
	}

	protected abstract void ResetFlags();

	protected abstract float GetSpeed();

	protected static float Speed(bool stopped, bool reversed, bool forward) {
		// As in treeController, reversed wins over stopped.
		if (reversed) {
			return -1;
		}
		if (stopped) {
			return 0;
		}
		return forward ? 2 : 1;
	}
}
