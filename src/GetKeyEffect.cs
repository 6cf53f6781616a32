using UnityEngine;

public class GetKeyEffect : MonoBehaviour
{
#region Unity標準メソッド
	private void Awake()
	{
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
	}
#endregion

#region 通常メソッド
	public void OnGetKey()
	{
		// Undoes the x flip of a mirrored parent by mirroring itself, once: repeated calls keep it so.
		if (transform.parent.localScale.x < 0){
			transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
		}
		animator.SetTrigger("OnKeyGet");
		audioSource.Play();
	}
#endregion

#region 通常変数
	private Animator    animator;
	private AudioSource audioSource;
#endregion
}
