using UnityEngine;
using UnityEngine.UI;

public class textFadeEffect : MonoBehaviour {

	Text fadingText;
	float fadingalpha;
	bool isFadingIn;

	// Use this for initialization
	void Start () {
		fadingalpha=1;
		isFadingIn = false;

		fadingText = GetComponent<Text>();
		fadingText.color = new Vector4(fadingText.color.r,fadingText.color.g,fadingText.color.b,fadingalpha);
	}
	
	// Update is called once per frame
	void Update () {

		// The alpha swings between 0.5 and 1 at 0.5 per second, about one second each way.
		// isFadingIn holds the direction.
		if(fadingalpha>0.5 && !isFadingIn){
			fadingalpha = fadingalpha - Time.deltaTime*0.5f;

			if(fadingalpha<=0.5){
				isFadingIn = true;
			}
			fadingText.color = new Vector4(fadingText.color.r,fadingText.color.g,fadingText.color.b,fadingalpha);
		}
		if(fadingalpha<1 && isFadingIn){
			fadingalpha = fadingalpha + Time.deltaTime*0.5f;

			if(fadingalpha>=1){
				isFadingIn = false;
			}
			fadingText.color = new Vector4(fadingText.color.r,fadingText.color.g,fadingText.color.b,fadingalpha);
		}
	}
}
