/// <summary>
/// Returns the TextMgr.Language whose ToString exactly matches the string, checking values 0 to 25;
/// null or unmatched input returns defaultLanguage.
/// </summary>
public class LanguageUtil {
	public LanguageUtil()
	{
	}
	
	public static TextMgr.Language StringToLanguage(string languageVal, TextMgr.Language defaultLanguage){
		var result = defaultLanguage;
		
		if (languageVal != null){
			int languageCount = 26;
			for(int i = 0; i < languageCount; i++)
			{
				var current = (TextMgr.Language) i;
				if (current.ToString() == languageVal) {
					result = current;
					break;
				}
			}	
		}
		
		return result;
	}
}
