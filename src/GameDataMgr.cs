/*
 * Chooses which Resources folder level text is read from. Each key maps to a folder, and the
 * single instance stores the selected key. A bonus flag overrides the selection with "Practice"
 * while leaving the stored key intact, and the loader dictionary is rebuilt on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataMgr
{
	internal class ResourceLevelDesignLoader : LevelDesignLoader
	{
		/// <summary>
		/// This is the Resources prefix, so "ChapterBk" under "LevelDB2" loads
		/// "LevelDB2/ChapterBk".
		/// </summary>
		readonly string m_Folder;
			
		internal ResourceLevelDesignLoader( string _Folder )
		{
			m_Folder = _Folder;
		}
		
		public string ReadFileText( string _Filename )
		{
			var lPath = m_Folder + "/" + _Filename;
			TextAsset lData = (TextAsset) Resources.Load(lPath);
			
			BugFix.FailIfNull( lData, "Resources " + lPath + " not found." );
			return lData.text;
		}
	}
	
	interface LevelDesignLoader{
		string ReadFileText( string _Filename );
	}

	// Data manipulated
	bool m_UseBonusLevelDesign = false;
	string m_DirLevelDesign =  "AppDB2";
	
	string m_DirBonusLevelDesign = "Practice";
	
	GameDataMgr()
	{
	}
	
	static readonly GameDataMgr m_Instance = new GameDataMgr();
	
	public static GameDataMgr Instance {
		get {
			return m_Instance;
		}
	}
	
	// Methodes
	/// <summary>
	/// Get le Texte du fichier dirChapterBk
	/// </summary>
	/// <returns>
	/// The chapter bk text.
	/// </returns>
	public string ReadChapterBkText()
	{
		return ReadFileText("ChapterBk");
	}
	
	public string ReadChapterText(string _Filename)
	{
		return ReadFileText(_Filename);
	}
	
	public void SetLevelDesignOrDefault(string _Current){
		// "Practice" is mapped back so it never becomes the stored key here. After that, the code
		// falls back to "AppDB2", then to index 0.
		if (_Current == "Practice")
			_Current = "AppDB2";
		
		var lKeys = GetLevelDesignLoadersKeys();

		var lIdxCurrent = FindIdx(lKeys, _Current);
		if (lIdxCurrent == -1)
			lIdxCurrent = FindIdx(lKeys, DefaultLevelDesignLoaderKey());
		
		if (lIdxCurrent == -1)
			lIdxCurrent = 0;
		
		var lNextLevelDesignKey = lKeys[ lIdxCurrent ];
		
		SetDirLevelDesign( lNextLevelDesignKey );
	}
	
	public List<string> GetLevelDesignLoadersKeys(){
		// Must return a copy not a reference to the LevelDesignLoaders keys list
		return new List<string>(GetLevelDesignLoaders().Keys);
	}

	public string NextLevelDesign(){
		var lKeys = GetLevelDesignLoadersKeys();
		
		var lCurrentLevelDesignKey = SelectedLevelDesignLoaderKey();
		var lIdxCurrent = FindIdx(lKeys, lCurrentLevelDesignKey);
		
		// The index wraps after the last key: with keys [AppStore, AppDB2, Practice], index 2 plus
		// one reaches Count and goes to 0. While the bonus flag is set, the current key is
		// "Practice" and the new key does not affect reads until SwitchToDefault.
		var lIdxNextLevelDesign = lIdxCurrent + 1;
		if (lIdxNextLevelDesign >= lKeys.Count)
			lIdxNextLevelDesign = 0;
		
		var lNextLevelDesignKey = lKeys[ lIdxNextLevelDesign ];

		SetDirLevelDesign( lNextLevelDesignKey );

		return lNextLevelDesignKey;
	}

	
	public void SwitchToPractice(){
		// While set, SelectedLevelDesignLoaderKey returns m_DirBonusLevelDesign whatever the
		// stored key is.
		m_UseBonusLevelDesign = true;
	}
	
	public void SwitchToDefault(){
		m_UseBonusLevelDesign = false;
	}

	/// <summary>
	/// Returns the last matching index, or -1 when absent; keys are unique, so at most one matches.
	/// </summary>
	int FindIdx(List<string> keys, string current) {
		var result = -1;
		
		for (int i = 0; i < keys.Count; i++) {
			var key = keys[i];
			if (key == current)
				result = i;
		}
		
		return result;
	}
	
	private void SetDirLevelDesign(string _NextLevelDesign)
	{
		m_DirLevelDesign = _NextLevelDesign;
	}
	
	IDictionary<string, LevelDesignLoader> GetLevelDesignLoaders(){
		IDictionary<string, LevelDesignLoader> lResult =
				new Dictionary<string, LevelDesignLoader>();
		
		
		lResult.Add( "AppStore", new ResourceLevelDesignLoader("LevelAppStore"));
		lResult.Add( "AppDB2", new ResourceLevelDesignLoader("LevelDB2"));
		lResult.Add( "Practice", new ResourceLevelDesignLoader("LevelPractice"));
		return lResult;
	}
	
	public string SelectedLevelDesignLoaderKey(){
		if (m_UseBonusLevelDesign)
			return m_DirBonusLevelDesign;
		
		return m_DirLevelDesign;
	}
	
	private string DefaultLevelDesignLoaderKey(){
		string lResult = "AppDB2";
		return lResult;
	}
	
	private string ReadFileText( string _Filename )
	{
		// The selected key is always a dictionary key, since the initial values and every
		// SetDirLevelDesign argument come from it.
		var lLevelLoader =  GetLevelDesignLoaders()[ SelectedLevelDesignLoaderKey() ];
		var lResult = lLevelLoader.ReadFileText( _Filename );
		
		return lResult;
	}
}
