/*
 * Keeps exactly one cannonball in flight: Awake fires the first one, and each ball reports back
 * through CannonBallVanished when it hits something, which fires the next.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

	// 打ち出す位置
	public GameObject releasePoint;

	// 生成する砲弾
	public GameObject cannonBallPrefab;

	// 発射角度
	public float initialAngle = 0;

	// 初期速度
	public Vector2 initialVelocity = new Vector2(0, 0);

	void Awake()
	{
		// 発射
		this.Shoot();
	}
	
	// 発射する
	private void Shoot() {
		GameObject cannonBall = this.CreateCannonBall();
		// The ball needs its parent set before flight so its collision handler can call back into
		// this cannon.
		cannonBall.GetComponent<CannonBall>().SetParentCannon(this.gameObject);
		cannonBall.GetComponent<CannonBall>().Shoot(this.initialVelocity);
	}

	// 砲弾生成
	private GameObject CreateCannonBall() {
		return Instantiate(this.cannonBallPrefab, this.releasePoint.transform.position, Quaternion.identity) as GameObject;
	}
	
	// 砲弾が消えたら次の砲弾を発射する
	public void CannonBallVanished() {
		this.Shoot();
	}
}
