using UnityEngine;

//****************************************************************************
// The level menu of the second game: the music its chapters play
//****************************************************************************
public class ScMenuLevel2
{
	public static void StartChapterMusic()
	{
		GOMusicMgr.PlayMusic((AudioClip)Resources.Load("Music/SndLoop_Game_WhilePlaying"), 1.0f);
	}
}
