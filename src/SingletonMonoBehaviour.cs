/*
 * Finds the scene's existing T component on first Instance access and caches it; when none exists
 * it logs an error and returns null.
 */
using UnityEngine;

/// <summary>
/// Singleton base.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	// 静的メンバ変数
	private static T instance;

	public static T Instance
	{
		get
		{
			// FindObjectOfTypeは重い処理なので毎回呼ぶべきではない
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					Debug.LogError(typeof(T) + " is nothing");
				}
			}

			return instance;
		}
	}
}
