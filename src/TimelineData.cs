/*
 * A snapshot of a transform's position and rotation, plus the Rigidbody2D's velocity when one is
 * present. It also carries a repeat count that owners raise for duplicate frames and lower while
 * rewinding.
 */
using UnityEngine;

public class TimelineData {

	public Vector3 position { get; private set; }
	public Quaternion rotation { get; private set; }
	public int count { get; private set; }
    public Vector2 velocity { get; private set; }

	public static TimelineData Create(Transform transform) {
		return new TimelineData(transform);
	}

	protected TimelineData(Transform transform)
	{
		position = transform.position;
		rotation = transform.rotation;
		count = 0;

        var rigidbody = transform.GetComponent<Rigidbody2D>();
        if (rigidbody != null) {
            velocity = rigidbody.velocity;
        }
        else {
            velocity = Vector2.zero;
        }
	}

	public int IncreaseCount()
	{
		return ++count;
	}

	/// <summary>
	/// The count can go below zero; callers compare the returned value to decide when to drop the
	/// entry.
	/// </summary>
	public int DecreaseCount()
	{
		return --count;
	}
}
