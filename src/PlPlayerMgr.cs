/*
 * Holds the current player in static fields: the avatar (a name and an image choice), its cached
 * textures and its PlPlayerStatus progress. Each player is identified by the avatar's file name.
 * The known file names are kept as a string list under the "Players" pref, and each status is
 * stored by PlPlayerStatus under that name. Start sets up a default avatar once, and LoadPlayer,
 * CreatePlayer and ModifyCurrentPlayer switch or rename the current player and reload its
 * textures. Save flushes the PreviewLabs prefs and notifies NotifyMgr, while SaveNoFlush only
 * writes the status and the list entry.
 */
using System;
using System.Collections.Generic;
using PreviewLabs;
using UnityEngine;

public class PlPlayerMgr
{
	public static PlPlayerStatus m_CurrentPlayer;
	public static PlPlayerAvatar m_CurrentPlayerAvatar = null;
	private static Texture2D m_CurrentPlayerAvatarTex = null;
	private static Texture2D m_CurrentPlayerAvatarIntroTex = null;
	public static bool m_IsPlayerSelected = false;
	
	/// <summary>
	/// Does its work only while no avatar exists. It loads the default "Joe" avatar's status, then
	/// sets m_IsPlayerSelected back to false after LoadPlayer has set it, so the default avatar
	/// does not count as a chosen player. Practice is opened when the loaded status has it unlocked
	/// and PrefMgr reports it as available.
	/// </summary>
	public static void Start()
	{
		if (m_CurrentPlayerAvatar == null)
		{
			m_CurrentPlayerAvatar = new PlPlayerAvatar();
			m_CurrentPlayerAvatar.SetNameAndTextureChoice("Joe",1);
			
			m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
			m_CurrentPlayer = new PlPlayerStatus();
			SetCurrentLevelDesign();
			LoadPlayer(m_CurrentPlayerAvatar);
			m_IsPlayerSelected = false;
			
			if(m_CurrentPlayer.m_UnlockedPractice && PrefMgr.IsPracticeAvailable()){
				PrefMgr.OpenPractice();
			}
		}
	}
	
	/// <summary>
	/// Creates an empty status when there is none, so the level design key from PrefMgr always has
	/// somewhere to go.
	/// </summary>
	public static void SetCurrentLevelDesign() {
		if (m_CurrentPlayer == null) {
			m_CurrentPlayer = new PlPlayerStatus();
		}
		m_CurrentPlayer.SetCurrentLevelDesign(PrefMgr.GetSelectedLevelDesignLoaderKey());
	}
	
	/// <summary>
	/// Builds one avatar for each stored file name and skips names that CreateFromLongFilename
	/// rejects. Returns an empty list when no players are stored.
	/// </summary>
	public static List<PlPlayerAvatar> GetLPlayer()
	{
		List<string> LFilenames = ListStatusFiles();
		List<PlPlayerAvatar> LPlayers = new List<PlPlayerAvatar>();
		
		foreach (string filename in LFilenames)
		{
			PlPlayerAvatar playerAvatar = new PlPlayerAvatar();
			if(playerAvatar.CreateFromLongFilename(filename))
			{
				LPlayers.Add(playerAvatar);
			}
		}
		
		return LPlayers;
	}
	
	/// <summary>
	/// Loads the texture from Resources on first use. This needs m_CurrentPlayerAvatar to be set
	/// while the cache is empty.
	/// </summary>
	public static Texture2D GetCurrentAvatarTex()
	{
		if (m_CurrentPlayerAvatarTex == null)
		{			
			m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
		}
		return m_CurrentPlayerAvatarTex;
	}
	/// <summary>
	/// Falls back to the regular avatar texture when no intro texture resource loads.
	/// </summary>
	public static Texture2D GetCurrentAvatarIntroTex()
	{
		if (m_CurrentPlayerAvatarIntroTex == null)
		{			
			m_CurrentPlayerAvatarIntroTex = Resources.Load(m_CurrentPlayerAvatar.m_TexIntroName) as Texture2D;
		}
		if (m_CurrentPlayerAvatarIntroTex == null)
			return GetCurrentAvatarTex();
		return m_CurrentPlayerAvatarIntroTex;
	}
	
	
	/// <summary>
	/// Reuses the existing avatar object instead of replacing it and gives the player a fresh
	/// PlPlayerStatus. Saving then also adds the new file name to the stored player list.
	/// </summary>
	public static void CreatePlayer(string _Name,int _ImageNum){
		if (m_CurrentPlayerAvatar == null)
		{
			m_CurrentPlayerAvatar = new PlPlayerAvatar();
		}
		m_CurrentPlayerAvatar.SetNameAndTextureChoice(_Name,_ImageNum);
		
		m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
		m_CurrentPlayerAvatarIntroTex = Resources.Load(m_CurrentPlayerAvatar.m_TexIntroName) as Texture2D;
		m_CurrentPlayer = new PlPlayerStatus();
			
		SaveCurrentPlayer();
	}
	
	public static void ModifyCurrentPlayer(string _Name,int _ImageNum)
	{
		// Moves the stored status before the avatar changes, because GetFileName on the avatar
		// still returns the old name at this point.
		PlPlayerStatus.Rename(PlPlayerAvatar.GetFileName(_Name,_ImageNum),m_CurrentPlayerAvatar.GetFileName());
		
		m_CurrentPlayerAvatar.SetNameAndTextureChoice(_Name,_ImageNum);
		m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
		m_CurrentPlayerAvatarIntroTex = Resources.Load(m_CurrentPlayerAvatar.m_TexIntroName) as Texture2D;
	}
	
	/// <summary>
	/// Deletes the status entry and removes the name from the player list, then flushes prefs
	/// through the private Destroy. The current avatar stays set; SetNoPlayer clears it.
	/// </summary>
	public static void DestroyCurrentPlayer(){
		if (m_CurrentPlayerAvatar == null)
			return;
		PlPlayerStatus.Destroy(m_CurrentPlayerAvatar.GetFileName());
		PlPlayerMgr.Destroy(m_CurrentPlayerAvatar);
	}
	
	public static void SetNoPlayer(){
		m_CurrentPlayerAvatar = null;
		m_CurrentPlayer = null;
	}
	
	/// <summary>
	/// Resets every level design for the current player and saves right away. Does nothing when no
	/// player is loaded.
	/// </summary>
	public static void CloseAllCurrentPlayer(){
		if (m_CurrentPlayer == null)
			return;
		m_CurrentPlayer.CloseAllLevelDesigns();
		SaveCurrentPlayer();
	}
	
	/// <summary>
	/// Opens every level design for the current player and saves right away. Does nothing when no
	/// player is loaded.
	/// </summary>
	public static void OpenAllCurrentPlayer(){
		if (m_CurrentPlayer == null)
			return;
		m_CurrentPlayer.OpenAllLevelDesigns();
		SaveCurrentPlayer();
	}
		
	
	/// <summary>
	/// Reuses the existing status object when there is one and fills it from storage. If the
	/// avatar's name is not yet in the player list, Load leaves the status as it is and
	/// UpdatePlayerList then registers the name.
	/// </summary>
	public static void LoadPlayer(PlPlayerAvatar _PlayerAvatar) {
		if (_PlayerAvatar == null) throw new Exception("Null argument _PlayerAvatar");
		
		if (m_CurrentPlayer == null) {
			m_CurrentPlayer = new PlPlayerStatus();
		}
		
		m_CurrentPlayerAvatar = _PlayerAvatar;
		m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
		m_CurrentPlayerAvatarIntroTex= Resources.Load(m_CurrentPlayerAvatar.m_TexIntroName) as Texture2D;
				
		Load(m_CurrentPlayer, m_CurrentPlayerAvatar);
		UpdatePlayerList(_PlayerAvatar);
		
		m_IsPlayerSelected = true;
	}
	
	/// <summary>
	/// Replaces the current status outright and writes it without flushing prefs or notifying. The
	/// flush is left to a later Save.
	/// </summary>
	public static void SavePlayerFromRemote(PlPlayerStatus _Status, PlPlayerAvatar _PlayerAvatar) {
		if (_PlayerAvatar == null) throw new Exception("Null argument _PlayerAvatar");
		
		m_CurrentPlayer = _Status;
		m_CurrentPlayerAvatar = _PlayerAvatar;
		m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
		m_CurrentPlayerAvatarIntroTex= Resources.Load(m_CurrentPlayerAvatar.m_TexIntroName) as Texture2D;
		SaveNoFlush(m_CurrentPlayer, m_CurrentPlayerAvatar);
		
		m_IsPlayerSelected = true;
	}
	
	/// <summary>
	/// Does nothing when no status is loaded. Otherwise it writes, flushes and notifies.
	/// </summary>
	public static void SaveCurrentPlayer() {
		if (m_CurrentPlayer == null) {
			return;
		}
		Save(m_CurrentPlayer, m_CurrentPlayerAvatar);
	}
	
	// Status File
	
	
	static List<string> ListStatusFiles() {
		// All player file names are stored together under the single "Players" key.
		return PlayerPrefsX.GetStringList("Players");
	}
	
	/// <summary>
	/// An empty list deletes the key instead of storing an empty list.
	/// </summary>
	static void SetStatusFiles(List<string> _Files) {
		if (_Files.Count == 0) {
			PreviewLabs.PlayerPrefs.DeleteKey("Players");
		} else {
			PlayerPrefsX.SetStringList("Players", _Files);
		}
	}
	
	/// <summary>
	/// Removes the name from the list only when it is present, deletes its status key, and then
	/// flushes prefs.
	/// </summary>
	static void Destroy(PlPlayerAvatar _PlayerAvatar) {
		List<string> LPlayers = ListStatusFiles();
		
		if(LPlayers.Contains(_PlayerAvatar.GetFileName())){
			LPlayers.Remove(_PlayerAvatar.GetFileName());
			SetStatusFiles(LPlayers);
		}
		PlPlayerStatus.Destroy(_PlayerAvatar.GetFileName());
		
		PreviewLabs.PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Loads the status only when the file name is registered, so an unregistered avatar keeps
	/// whatever status object it already had.
	/// </summary>
	static void Load(PlPlayerStatus _Status, PlPlayerAvatar _PlayerAvatar) {
		List<string> LPlayers = ListStatusFiles();
		
		if(LPlayers.Contains(_PlayerAvatar.GetFileName())){
			_Status.Load(_PlayerAvatar.GetFileName());
		} else {
		}
	}
	
	/// <summary>
	/// The Contains check stops a file name from being added twice.
	/// </summary>
	static void UpdatePlayerList(PlPlayerAvatar _PlayerAvatar) {
		List<string> LPlayers = ListStatusFiles();
		
		if(!LPlayers.Contains(_PlayerAvatar.GetFileName())){
			LPlayers.Add(_PlayerAvatar.GetFileName());
			SetStatusFiles(LPlayers);
		}
	}
	
	
	static void SaveNoFlush(PlPlayerStatus _Status, PlPlayerAvatar _PlayerAvatar) {
		_Status.Save(_PlayerAvatar.GetFileName());
		UpdatePlayerList(_PlayerAvatar);
	}
	
	
	/// <summary>
	/// Flushes after writing, then tells NotifyMgr.Instance that the prefs were saved.
	/// </summary>
	static void Save(PlPlayerStatus _Status, PlPlayerAvatar _PlayerAvatar) {
		SaveNoFlush(_Status, _PlayerAvatar);
		PreviewLabs.PlayerPrefs.Save();
		NotifyMgr.Instance.OnAfterSavePrefs();
	}
}
