using System.IO;
using UnityEngine;

/// <summary>
/// Text files: read whole, from disk or from Resources, and written whole or appended.
/// </summary>
public class FileUtil
{
	public static string LoadFileInTxt(string _FileName, bool _FromResources)
	{
		if (_FromResources)
		{
			TextAsset aAsset = Resources.Load(_FileName) as TextAsset;
			return aAsset == null ? string.Empty : aAsset.text;
		}
		return File.ReadAllText(_FileName);
	}

	public static void SaveTxtInFile(string _Data, string _FileName, bool _Append)
	{
		if (_Append)
		{
			File.AppendAllText(_FileName, _Data);
		}
		else
		{
			File.WriteAllText(_FileName, _Data);
		}
	}
}
