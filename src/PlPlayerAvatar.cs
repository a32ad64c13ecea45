/*
 * Holds a player's name and avatar picture number and derives both texture resource paths from
 * that number. It converts the pair to and from a JSON-style dictionary and a file name of the
 * form name_number.txt. SetNameAndTextureChoice keeps the texture paths in step with the number
 * whenever it is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class
PlPlayerAvatar
{
	public string m_Name = "new";
	public string m_TexName = "Images/Avatars/avata1"; // NON sans extension
    public string m_TexIntroName = "Images/IntroDB2/Avatars/avata1";
    public int m_TexNum = 1;

    public                  PlPlayerAvatar()
    {

    }

	public static int       GetNbTexture()
	{
		return 26;
	}

	public static string    GetTextureName(int which)
	{
		// Adding 2600, a multiple of 26, keeps the remainder non-negative for small negative
		// inputs and wraps any index into 1 to 26: 1 gives avata1, 26 gives avata26, 0 gives
		// avata26 and 27 gives avata1.
		which += 2600;
		return "Images/Avatars/avata" + ((which - 1) % 26 + 1); // Images  in /Resources/Images dévaliser sous-dossier
	}

    public static string GetTextureIntroName(int which)
    {
        which += 2600;
        return "Images/IntroDB2/Avatars/avata" + ((which - 1) % 26 + 1); // Images  in /Resources/Images dévaliser sous-dossier
    }


    public string GetFileName()
	{
		return GetFileName(m_Name, m_TexNum);
	}

	public static string GetFileName(string _Name, int _TexNum)
	{
		return _Name + "_" + _TexNum + ".txt";
	}

	public void             SetNameAndTextureChoice(string _Name, int _TexNum)
    {
        m_Name = _Name;
		m_TexNum = _TexNum;
		m_TexName = GetTextureName(_TexNum);
        m_TexIntroName = GetTextureIntroName(_TexNum);
    }

	public Dictionary<string, object> ToJsonDict()
	{
		var dict = new Dictionary<string, object>(2);
		dict["name"] = m_Name;
		dict["avatarIdx"] = m_TexNum;
		return dict;
	}

	public static PlPlayerAvatar FromJsonDict(Dictionary<string, object> dict)
	{
		var name = (string)dict["name"];
		int texImageNumber = (int)dict["avatarIdx"];
		var avatar = new PlPlayerAvatar();
		avatar.SetNameAndTextureChoice(name, texImageNumber);
		return avatar;
	}

    public bool CreateFromLongFilename( string _LongFilename )
    {
		
        if( _LongFilename == null )
        {
            Debug.Log("LongFilename null in CreateFromLongFilename()");
            return false;
        }

		// For a path such as dir/Bob_3.txt, the part between the last slash and the last dot is
		// Bob_3, which is split at its last underscore into name Bob and number 3, so names may
		// contain underscores. With no slash the index is -1 and the name starts at 0. A
		// non-numeric number part makes int.Parse throw.
		int LastIndexBackSlash = _LongFilename.LastIndexOf("/");
		int LastIndexDot = _LongFilename.LastIndexOf(".");

		if(LastIndexDot == -1)
		{
			Debug.Log("LongFilename does not contain a dot : (" + _LongFilename + ") in CreateFromLongFilename()");
			return false;
		}

		string subStrName = _LongFilename.Substring(LastIndexBackSlash+1, LastIndexDot-LastIndexBackSlash-1);

		int LastIndexUnderScore = subStrName.LastIndexOf("_");

		if(LastIndexUnderScore == -1)
		{
			Debug.Log("LongFilename does not contain a _ : (" + _LongFilename + ") in CreateFromLongFilename()");
			return false;
		}

		string Name;
		string NumStr;

		
		Name = subStrName.Substring(0, LastIndexUnderScore);
		NumStr = subStrName.Substring(LastIndexUnderScore+1);

        SetNameAndTextureChoice(Name, int.Parse( NumStr ) );


        return true;
    }

    public override string  ToString()
    {
        return "Avatar: Name: " + m_Name + " TexNum:" + m_TexNum;
    }
}
