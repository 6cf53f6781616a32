using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	[RequireComponent (typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
		// Member Variables
		private Text textObject;

		// Editor modifiable variables
		public string localizedKey = "INSERT_KEY_HERE";		

		/// <summary>
		/// The current language is applied at once, so the text is correct before any change event.
		/// </summary>
		void Start()
		{
			// Populate field
			textObject = GetComponent<Text>();				
			
			// Subscribe to change events
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);
			
			// Set starting language
			OnChangeLanguage(languageManager);
		}	
		
		/// <summary>
		/// HasInstance is checked first, so teardown doesn't touch Instance when no manager exists.
		/// </summary>
		void OnDestroy()
		{
			// Remove change events
			if(LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
		
		
		// Change language and fetch new object
		void OnChangeLanguage(LanguageManager languageManager)
		{				
			// Reads the singleton rather than the argument.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);		
		}
	}
}
