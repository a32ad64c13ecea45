/// <summary>
/// Reads CSV text one field at a time through an index the caller passes by ref. Each field ends at
/// a comma, CR or LF, so a CRLF line end yields an empty field between them. For the input "ab",3
/// from index 0, the raw field keeps its quotes, the index moves to 5, and the first and last
/// characters are dropped to give ab. The typed readers turn an empty field into 0, and the bool
/// reader accepts only the three listed spellings of true.
/// </summary>
public class CSVUtil
{
	public static char[] m_CSVSeparator = new char[3] { ',', '\r', '\n' };

	public static string CSVGetNextString(ref int _N, string _Txt)
	{
		int start = _N;
		if (start >= _Txt.Length)
		{
			return string.Empty;
		}
		_N = _Txt.IndexOfAny(m_CSVSeparator, start);
		string text;
		if (_N == -1)
		{
			text = _Txt.Substring(start);
			_N = _Txt.Length;
		}
		else
		{
			text = _Txt.Substring(start, _N - start);
		}
		_N++;
		if (text.Length >= 2 && text[0] == '"')
		{
			text = text.Substring(1, text.Length - 2);
		}
		return text;
	}

	public static float CSVDecodeNextFloat(ref int _N, string _Txt)
	{
		string text = CSVGetNextString(ref _N, _Txt);
		if (text == string.Empty)
		{
			return 0f;
		}
		return float.Parse(text);
	}

	public static int CSVDecodeNextInt(ref int _N, string _Txt)
	{
		string text = CSVGetNextString(ref _N, _Txt);
		if (text == string.Empty)
		{
			return 0;
		}
		return int.Parse(text);
	}

	public static bool CSVDecodeNextBool(ref int _N, string _Txt)
	{
		string text = CSVGetNextString(ref _N, _Txt);
		if (text == null)
		{
			return false;
		}
		if (text == "TRUE" || text == "True" || text == "true")
		{
			return true;
		}
		if (text == "FALSE" || text == "False" || text == "false")
		{
			return false;
		}
		return false;
	}
}
