using UnityEngine;

public class Language {
	public enum Languages { English, Irish };
	/// <summary>
	/// This is counted from the enum, so adding a language updates the count.
	/// </summary>
	public static int languageCount = System.Enum.GetNames(typeof(Languages)).Length;
	
	public static Languages theLanguage;
}
