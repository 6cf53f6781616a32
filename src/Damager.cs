/*
 * Makes a damage block flash between red and yellow for as long as it exists, using iTween.
 */
using UnityEngine;

public class Damager : MonoBehaviour {

	// ダメージブロックの色を変化させる間隔
	private const float TINT_INTERVAL = 0.4f;

	// spriteRenderer
	private SpriteRenderer spriteRenderer;
	
	void Awake() {
		this.Init();
		this.Tint();
	}

	// 初期化
	private void Init() {
		this.spriteRenderer = this.GetComponent<SpriteRenderer>();
	}

	// 色変更開始
	private void Tint() {
		this.spriteRenderer.material.color = Color.red;
		// Fades to yellow over 0.4 s, then back to red after a 0.4 s delay; that tween's
		// oncomplete calls Tint again, so one cycle lasts 0.8 s.
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.yellow, "time", TINT_INTERVAL));
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.red	, "time", TINT_INTERVAL, "delay", TINT_INTERVAL, "oncomplete", "Tint", "oncompletetarget", this.gameObject));
	}
}
