/*
 * Drives a title-screen start button. Awake finds the child "Text" label and starts an endless
 * iTween value loop, whose OnUpdateText callback fades the label between full and 0.7 brightness.
 * Update shrinks the label to 93% while the mouse is held over a collider named
 * "TapToStartButton", and restores full size otherwise. Start reads the tutorial flag once, and
 * OnPushed uses it to fade into either the stage menu or the first stage. The lifecycle methods
 * and OnPushed are virtual so subclasses can override them.
 */
using Beltelio.ObteBex.TimeAdventure;
using UnityEngine;

using UnityEngine.UI;

public class TitleStartButton : MonoBehaviour
{
    protected Text text;
    /// <summary>
    /// Set in Start from the saved tutorial flag, where any nonzero value counts as seen; OnPushed
    /// reads it to choose the scene.
    /// </summary>
    private bool isSeenTutorial;
    
    // Use this for initialization
    public virtual void Awake()
    {
        text = transform.FindChild("Text").GetComponent<Text>();
        TintText();
    }
    public virtual void Start()
    {
        isSeenTutorial = (PlayerDataUtil.GetTutorialFlag() != 0);
    }
   
    // Update is called once per frame
    public virtual void Update ()
    {
        if (Input.GetMouseButton(0))
        {
            // OverlapPoint takes only x and y, so the z of the converted point has no effect on
            // the hit test.
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit2d = Physics2D.OverlapPoint (pos);
            if (hit2d) {
                GameObject obj = hit2d.transform.gameObject;
                if (obj.name == "TapToStartButton") {
                    text.rectTransform.localScale = new Vector3 (0.93f, 0.93f, 1f);
                }
            }
        } else {
            // Any frame without mouse button 0 held restores full size, so releasing anywhere
            // undoes the press scale.
            text.rectTransform.localScale = new Vector3 (1f, 1f, 1f);
        }
    }

    /// <summary>
    /// テキストの点滅アニメーション
    /// </summary>
    protected void TintText() {
        // With pingPong and linear easing, the value runs 1.0 → 0.7 → 1.0 forever, each half
        // taking 0.8 s; iTween calls OnUpdateText on this GameObject by name on each step.
        iTween.ValueTo(gameObject,iTween.Hash(
            "from", 1.0f,
            "to",   0.7f,
            "time", 0.8f,
            "loopType", iTween.LoopType.pingPong,
            "easeType", iTween.EaseType.linear,
            "onUpdate", "OnUpdateText"));
    }
    public virtual void OnPushed()
    {
        string sceneName = isSeenTutorial ? 
            "StageMenu"
            : "Stage0-0";
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel (sceneName, FadeManager.DEFAULT_FADE_TIME);
    }

    protected void OnUpdateText(float value) {
        // The same value goes into all four channels, so the label darkens and turns more
        // transparent together: at 0.7 it is 70% grey at 70% alpha.
        text.color = new Color(value, value, value, value);
    }
    //url
    public virtual void OpenURL()
    {
        Debug.Log("url!!!!!!!");
        // Only a Japanese system language gets the Japanese page; every other language gets the
        // English one.
        if (Application.systemLanguage == SystemLanguage.Japanese) 
        {
            Application.OpenURL ("http://www.studio.example/garage/products/0037/privacypolicy_ja_f.html");
        }
        else
        {
            Application.OpenURL ("http://www.studio.example/garage/products/0037/privacypolicy_en_f.html");
        }
    }
}
