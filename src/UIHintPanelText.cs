/*
 * Fills a UI Text with a localized string. The first instance to start switches the shared
 * LanguageManager to the system language; for Russian or Ukrainian it also sets that instance's
 * font size to 8. Each instance with a textKey then sets its text from that key.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Beltelio;

public class UIHintPanelText : MonoBehaviour
{
    [SerializeField]
    private string textKey;

    [SerializeField]
    private UnityEngine.UI.Text uiText;
	/// <summary>
	/// Static and set once per run, so later instances skip the language setup, including the
	/// font-size change, which reaches only the first instance's text.
	/// </summary>
	static private LanguageManager languageMgr = null; 
    
    void Start()
	{   
		if (languageMgr == null) {
			languageMgr = LanguageManager.Instance;

			SystemLanguagePlugin.LanguageId systemLang = SystemLanguagePlugin.GetCurrentLanguageId ();
			string lang = SystemLanguagePlugin.convertToStringFromLanguageId (systemLang);
			if (lang != null)
			{
				ChangeLanguage(lang);
			}

		}
		if (textKey != null) {
				uiText.text = languageMgr.GetTextValue(textKey);
		}
	}

	/// <summary>
	/// 他言語
	/// </summary>
	/// <param name="lang">Lang.</param>
	protected void ChangeLanguage(string lang) {

		// Sets the language before any text lookup, because Start reads GetTextValue only after
		// this call returns.
		languageMgr.ChangeLanguage( lang ); 
		if (lang == "ru" || lang == "uk") {
				uiText.fontSize = 8;
		}
	}

}
