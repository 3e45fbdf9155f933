using UnityEngine;
using TMPro;
using System;

namespace SmartLocalization.Editor{
	/// <summary>
	/// Localized text pro.
	/// </summary>
	[RequireComponent(typeof (TextMeshPro))]
	public class LocalizedTextPro3D : MonoBehaviour 
	{
		[SerializeField] bool IsWhiteMaterial;
		[SerializeField]bool dontLocalizeFont;
		[SerializeField] string prefix;

		#region Variables

		[HideInInspector] public TextMeshPro textObject;			   // Linked Tmpro text object
		/// <summary>
		/// Gets or sets the localized key.
		/// </summary>
		/// <value>The localized key.</value>
		public string localizedKey = "INSERT_KEY_HERE";

		public string LocalizedKey {
			get {
				return localizedKey;
			}
			set {
				localizedKey = value;
				// Setting the key refreshes the text and font right away.
				OnChangeLanguage(LanguageManager.Instance);
			}
		}	// The localized key

		#endregion

		#region Initialization
		
		/// <summary>
		/// Link local object.
		/// </summary>
		void Awake()
		{
			textObject = GetComponent<TextMeshPro>();
			textObject.text = string.Empty;
		}


		/// <summary>
		/// Attach Event Handler
		/// </summary>
		void Start()
		{
			LanguageManager languageManager = LanguageManager.Instance;
			
			// Updates the text when the language is changed.
			languageManager.OnChangeLanguage += OnChangeLanguage;
		}
		
		/// <summary>
		/// OnEnable runs before Start subscribes, so this covers a language loaded earlier.
		/// </summary>
		void OnEnable()
		{
			//If the event has already occured, update the text now.
			OnChangeLanguage(LanguageManager.Instance);
		}

		void OnDestroy()
		{
			//Remove the event Handler
			if(LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}

		#endregion
			
		#region Event Handlers

		/// <summary>
		/// Event Handler called whenever the language is changed.
		/// </summary>
		/// <param name="languageManager">Reference to the Smart Localization Language Manager that invoked this delegate</param>
		void OnChangeLanguage(LanguageManager languageManager)
		{
			// The key setter can run before Awake has linked the text object.
			if(textObject == null) return;
			if (!dontLocalizeFont)
			{
				if (languageManager.CurrentlyLoadedCulture.languageCode == "ru")
				{
					textObject.font = FontManager.Instance.fontRussian;
					if(IsWhiteMaterial) textObject.fontSharedMaterial = FontManager.Instance.whiteMaterialRussian;
					else textObject.fontSharedMaterial = FontManager.Instance.defaultMaterialRussian;
				}
				else if (languageManager.CurrentlyLoadedCulture.languageCode == "zh-CN")
				{
					textObject.font = FontManager.Instance.fontChina;
					if(IsWhiteMaterial) textObject.fontSharedMaterial = FontManager.Instance.whiteMaterialChina;
					else textObject.fontSharedMaterial = FontManager.Instance.defaultMaterialChina;
				}
				else
				{
					textObject.font = FontManager.Instance.fontNormal;
					if(IsWhiteMaterial) textObject.fontSharedMaterial = FontManager.Instance.whiteMaterial;
					else textObject.fontSharedMaterial = FontManager.Instance.defaultMaterial;
				}
				}
				
			// An empty or placeholder key leaves the text untouched, which is blank after Awake.
			if(localizedKey != string.Empty && localizedKey != "INSERT_KEY_HERE")
			{
                textObject.text = prefix + " " + LanguageManager.Instance.GetTextValue(localizedKey);
				// Trim drops the leading space when prefix is empty or null, so "" with "Play"
				// gives "Play", not " Play".
				textObject.text = textObject.text.Trim();
			}
		}

		#endregion

	}
}
