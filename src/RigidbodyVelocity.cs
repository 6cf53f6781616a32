/*
 * Copies a Rigidbody2D's linear and angular velocity into plain fields at construction.
 */
using UnityEngine;

public class RigidbodyVelocity {

    public Vector2 velocity;
    public float angularVelocity;

	public RigidbodyVelocity(Rigidbody2D rigidbody) {
        this.velocity = rigidbody.velocity;
        this.angularVelocity = rigidbody.angularVelocity;
    }
}
