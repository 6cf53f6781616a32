// Replacement for the 2D sample character controller, written from this game's calls: Move sets the body's
// horizontal velocity from move, turns the character (the sign of localScale.x) to the way it moves and
// sets the Animator's Speed.
using UnityEngine;

namespace UnitySampleAssets._2D
{
	public class PlatformerCharacter2D : MonoBehaviour
	{
		bool facingRight = true;

		public void Move(float move, bool crouch, bool jump)
		{
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			if (body != null) body.velocity = new Vector2(move, body.velocity.y);

			Animator anim = GetComponent<Animator>();
			if (anim != null) anim.SetFloat("Speed", Mathf.Abs(move));

			if ((move > 0f && !facingRight) || (move < 0f && facingRight))
			{
				facingRight = !facingRight;
				Vector3 scale = transform.localScale;
				scale.x *= -1f;
				transform.localScale = scale;
			}
		}
	}
}
