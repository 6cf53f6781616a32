using UnityEngine;

public class treeController : MonoBehaviour {

	public static bool isStopped,isReversed;

	// Use this for initialization
	void Start () {
		isStopped = false;
		isReversed = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// The flags are static, so one setting drives every tree. When both are set, reversed wins
		// because it is applied last.
		if(!isStopped && !isReversed){
			GetComponent<Animator>().speed = 1;
		}
		if(isStopped){
			GetComponent<Animator>().speed = 0;
		}
		if(isReversed){
			GetComponent<Animator>().speed = -1;
		}
	}
}
