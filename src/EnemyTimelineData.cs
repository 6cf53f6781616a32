/*
 * A TimelineData snapshot that also keeps an enemy's speed and direction; it is built only through
 * Create because the constructor is protected.
 */
using UnityEngine;

public class EnemyTimelineData : TimelineData {

	public float speed { get; private set; }
	public int direction { get; private set; }

	public static EnemyTimelineData Create(Transform transform, float current_speed, int direction)
	{
		return new EnemyTimelineData(transform, current_speed, direction);
	}

	protected EnemyTimelineData(Transform transform, float current_speed, int direction)
        : base(transform)
	{
        this.speed = current_speed;
        this.direction = direction;
	}
}
