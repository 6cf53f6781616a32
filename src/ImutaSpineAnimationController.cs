/*
 * Works only through the Animator found in Awake: a one-shot Clear trigger, and a Pinched bool
 * that this class only ever sets to true.
 */
using UnityEngine;

/// <summary>
/// プレイヤーのアニメーション。Spineの描画はなく、Animatorのパラメータを動かす。
/// </summary>
public class ImutaSpineAnimationController : MonoBehaviour
{
	private Animator animator;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	//	クリアのアニメーション
	public void Clear()
	{
		animator.SetTrigger("Clear");
	}

	//	残り時間が少ない時のアニメーション
	public void SetPinched()
	{
		animator.SetBool("Pinched", true);
	}
}
