/*
 * Runs the title menu scene: it loads preferences and starts the shared managers, restores the
 * saved profile slot and shows that player's avatar, and places one dragon picture on each chapter
 * island according to how far that chapter is unlocked. Each frame, Update sends input to the
 * intro page or to the quit-confirmation question, depending on m_State. Profile arrows move
 * m_CurrentSlot, and SetSelectedPlayerSlot then reloads the player, saves the slot and rebuilds
 * the avatar and dragons. The static m_IsSideA flag picks between the play side and the practice
 * side, and it decides which buttons and islands are shown. Age-gate, more-games and extras popups
 * block menu clicks while any of them is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using VALROVIA;
using VALROVIA.UI;

/// <summary>
/// Scene controller for the intro menu, driven by Unity's Awake, Start, Update, FixedUpdate and
/// OnGUI callbacks.
/// </summary>
public class ScIntro : ScBase
{
	/// <summary>
	/// Intro handles menu clicks; Question shows the quit confirmation and sends input only to
	/// m_Question.
	/// </summary>
	public enum State
	{
        Intro,
        Question,
	}

    public enum State2
    {
        Intro,
        Intro2,
    }


	// Member
    public State m_State = State.Intro;
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static ScIntro m_Inst = null;

    public static bool m_WasAwaken = false; // see other scenes


    /// <summary>
    /// GUI texture that shows the selected player's avatar, or the neutral avatar when no player is
    /// selected.
    /// </summary>
    public GUITexture m_AvatTex;
    Texture2D m_NoAvatarTex;
    Texture2D m_CurrentAvatarTex;
    /// <summary>
    /// Avatar area in standard screen units, filled in by UpdateSelectedAvatarTexture; HandleClicks
    /// also tests it as a click area.
    /// </summary>
    Rect m_AvatarTexRect;

    public float m_TimeStartIntro2;

    // No shader => No monster face => Inefficient Tutorial
    public bool m_DisableBubbleShader = false; 


    // GUI Button
    ActionFirstPage m_ActionFirstPage;
    
    /// <summary>
    /// Popup opened before any action that needs the age gate; its callback runs only after it is
    /// passed.
    /// </summary>
    public AgeGatePopUp m_AgeGatePopUp;
    public VALROVIA.MoreGames.BT_OpenPopup m_BtOpenMoreGames;

    /// <summary>
    /// Created only by CreateClaimDiplomaButton, and only when a diploma is unlocked and not yet
    /// claimed.
    /// </summary>
    Button m_BtClaimDiploma;
    Texture2D m_TexDiplomaButton;

    public VALROVIA.MoreGames.MoreGamesPopup m_MoreGamesPopup;
    public ExtrasPopup m_ExtrasPopup;
    public BT_OpenPopupExtras m_BtOpenExtra;

    // Question
    ScQuestion  m_Question = new ScQuestion();  


    // New Profile Selection
    Vector2     m_AvatarPos = Vector2.zero; 
    
    public MouseUtil m_MouseUtil = new MouseUtil();
    public bool MouseWasUp = true;

    /// <summary>
    /// Index into m_AAvatarSlot of the profile being shown; it can point to an empty slot.
    /// </summary>
    int m_CurrentSlot;
    

    // Islands
    float m_DragonZoom = 1f;    
    /// <summary>
    /// Dragon textures loaded by CreateDragonList, with one entry for each island built; they are
    /// destroyed and reloaded on every rebuild.
    /// </summary>
    List<Texture2D> m_DragonTexList = new List<Texture2D>();
    List<GameObject> m_IslandList = new List<GameObject>();
    /// <summary>
    /// Random target offset for each island, kept in the same order as m_IslandList.
    /// </summary>
    List<Vector2> m_IslandPosTargetList = new List<Vector2>();
    /// <summary>
    /// Each target axis is drawn within plus or minus this distance in local units, and the island
    /// steps m_IslandMvtSpeed toward it each fixed step, so crossing 0.02 takes 200 steps.
    /// </summary>
    float m_MaxIslandMvtDist = 0.02f;
    float m_IslandMvtSpeed = 0.0001f;


    // Slot list
    public PlPlayerAvatar[] m_AAvatarSlot = new PlPlayerAvatar[PrefMgr.GetMaxAllowedProfiles()];


    /// <summary>
    /// Static, so the chosen side outlives this scene and is still set when the intro is loaded
    /// again.
    /// </summary>
    public static bool m_IsSideA = true;
    public static bool IsSideA()
    {
        return m_IsSideA;
    }

    public static bool IsSideB()
    {
        return !m_IsSideA;
    }


    // Instance Method
    public override void Awake()
    {
        // The base Awake runs first, and the instance is published before the managers are
        // started.
        base.Awake();
        m_Inst = this;

        // Preferences must be loaded before AwakeAllMgr and the expiry check, because both read
        // from PrefMgr.
        PrefMgr.EnsureLoaded();

        AwakeAllMgr();

        // An expired game sends the player to the expiry scene, but the rest of Awake still runs
        // in this frame.
        if( PrefMgr.GameCanRunNow() == false )
        {
            LoadLevel("ScGameExpired", true );
        }
        
        m_ActionFirstPage = new ActionFirstPage();

        // Passes the inspector setting on to the bracket card shader singleton, which turns the
        // bubble shader off when it is set.
        MthCardFunc_Bracket.GetInstance().m_DisableShader = m_DisableBubbleShader;
        m_NoAvatarTex = (Texture2D)Resources.Load("Images/Avatars/avatarNeutre");

        ConfigureGatedMoreGames();      // See if game is allowed to show more games / additional games
    }

    
    /// <summary>
    /// Installs a wrapper on the more-games popup so that its open action A runs only from the age
    /// gate's success callback. Once A has run, both the more-games popup and the extras popup get
    /// Show(false).
    /// </summary>
    void ConfigureGatedMoreGames()
    {
        VALROVIA.MoreGames.WrapOpenAction OpenMoreGamesPopUp = 
            delegate(System.Action A)
            {
                m_AgeGatePopUp.Open(
                    delegate
                    {
                        A();

                        // Other popup like "Extra" may be opened, in addition to "MoreGames" popup
                        m_MoreGamesPopup.Show(false);
                        m_ExtrasPopup.Show(false);                        
                    }            
                );
            };

        // From now on, every open request from the more-games popup goes through the age gate
        // wrapper.
        m_MoreGamesPopup.SetAction(OpenMoreGamesPopUp);
    }

    
    #region AWAKE
    /// <summary>
    /// Static, so other scenes can start the same managers; it sets m_WasAwaken for code that
    /// checks whether this has already happened.
    /// </summary>
    static public void AwakeAllMgr()
    {
        m_WasAwaken = true; // Prevent awakening twice

        GamingStatsMgr.GetInstance();
        PlPlayerMgr.Start();
        MthCardBk.Start();
        MthCardCardBank.Start();
        TextureBk.Start();
    }
    #endregion


    #region START
    /// <summary>
    /// Loads the menu loop from Resources and plays it at full volume through GOMusicMgr.
    /// </summary>
    static public void PlayMenuMusic()
    {
        AudioClip MusMenuIntroClip = (AudioClip)Resources.Load("Music/SndLoop_Game_WhilePlaying");
        GOMusicMgr.PlayMusic(MusMenuIntroClip, 1.0f);
    }


    /// <summary>
    /// Builds the visible menu state. FillAvatarSlot must run before SetSelectedPlayerSlot, which
    /// reads the slot array, and CreateIslandList must run before it too, because
    /// SetSelectedPlayerSlot ends in CreateDragonList, which indexes m_IslandList.
    /// </summary>
    void Start()
    {
        // Clears the editor's current chapter so that no chapter is carried over into this menu.
        ScPlayEditor2.m_CurrentChapter = string.Empty;
        PlayMenuMusic();


        #region ADAPT ISLAND
        // Widens the cover plane on screens wider than 4:3. A 16:9 screen gives 1.778 / 1.33,
        // about 1.34, so the plane's x and z scales grow by about 34 percent; y is left alone.
        float ScreenRatio = (float)Screen.width / (float)Screen.height;
        if (ScreenRatio > 1.33f)
        {
            GameObject PlaneGo = GameObject.Find("PlaneCacheY");

            if (null != PlaneGo)
            {
                Vector3 LocalScale = PlaneGo.transform.localScale;
                LocalScale.x *= ScreenRatio / 1.33f;
                LocalScale.z *= ScreenRatio / 1.33f;

                PlaneGo.transform.localScale = LocalScale;
            }

        }
        #endregion

        // Removes buttons left over from an earlier scene before this scene creates its own.
        ButtonMgr.getSingleton().ClearAllBt();

        // Marks this scene as the one to return to from the scenes it opens.
        m_SceneToLoadBackOnReturn ="Intro";

        CreateOptionsButton();

        FillAvatarSlot();
        CreateIslandList();
        // Passing true saves the restored slot back to preferences as the slot to save.
        SetSelectedPlayerSlot(true);

        UpdateSelectedAvatarTexture();


        // Together with the delegate below, this lets the extras and more-games buttons open their
        // popup only while the other popup is closed.
        m_BtOpenExtra.m_ActOpenable += 
            delegate()
            {
                return !m_MoreGamesPopup.IsOpened;
            };

        m_BtOpenMoreGames.m_ActOpenable += 
            delegate()
            {
                return !m_ExtrasPopup.IsOpened;
            };
        



        // Asks the notification manager to register the app once the menu has been set up.
        NotificationMgr.Instance.AskForAppRegistration();
    }
    #endregion


    #region Avatar
    /// <summary>
    /// Updates the avatar picture, the buttons that depend on whether a player is selected, and the
    /// avatar area. It must run after m_IsPlayerSelected has been updated.
    /// </summary>
    void UpdateSelectedAvatarTexture()
    {
        #region Display Avatar
        // Defaults to the neutral avatar and uses the player's intro texture only when a player is
        // selected.
        m_CurrentAvatarTex = m_NoAvatarTex;
        if (PlPlayerMgr.m_IsPlayerSelected)
        {
            m_CurrentAvatarTex = PlPlayerMgr.GetCurrentAvatarIntroTex();
        }
        #endregion

        #region Change Button
        // When no player is selected
        m_ActionFirstPage.m_ButProfile.SetActive(!PlPlayerMgr.m_IsPlayerSelected);

        // Play is shown only on side A and Practice only on side B; the other button keeps
        // whatever state it had.
        if (IsSideA())
        { // When using main side
            m_ActionFirstPage.m_ButPlay.SetActive(PlPlayerMgr.m_IsPlayerSelected);
        }
        else
        { // When using practice side
            m_ActionFirstPage.m_ButPractice.SetActive(PlPlayerMgr.m_IsPlayerSelected);
        }
            m_ActionFirstPage.m_ButModifyProfile.SetActive(PlPlayerMgr.m_IsPlayerSelected);
        #endregion

        #region Compute Avatar Texture Pos
        // A 200 by 250 box centred horizontally. With a 1024 by 768 standard screen, x = 512 - 100
        // = 412 and y = 768 * 0.55 * 0.75 = 316.8, so the height factor shrinks as the screen gets
        // wider.
        m_AvatarTexRect.width = 200;
        m_AvatarTexRect.height = 250;
        m_AvatarTexRect.x = ScreenMgr.ScreenStandard.width * 0.5f;
        m_AvatarTexRect.x -= m_AvatarTexRect.width / 2f;
        m_AvatarTexRect.y = ScreenMgr.ScreenStandard.height * (0.55f * (ScreenMgr.ScreenStandard.height / ScreenMgr.ScreenStandard.width));

        // Only the texture is set here; m_AvatarTexRect is used for click testing, not for
        // drawing.
        m_AvatTex.texture = m_CurrentAvatarTex;
        #endregion

    }
    #endregion

    #region Profile Slot Selection
    /// <summary>
    /// Fills each slot with the profile whose name and texture number both match the ones saved for
    /// that slot, or with null when nothing matches. It also restores m_CurrentSlot from the saved
    /// selection.
    /// </summary>
    void FillAvatarSlot()
    {
        #region FIL AVATAR SLOTS
        List<PlPlayerAvatar> AvatList = PlPlayerMgr.GetLPlayer();
        for (int i = 0; i < m_AAvatarSlot.Length; i++)
        {
            m_AAvatarSlot[i] = null;

            string AvatarName = PrefMgr.m_ASlotAvatarName[i];
            int AvatarId = PrefMgr.m_ASlotAvatarTexNum[i];

            // An empty or null saved name leaves the slot null without searching.
            if (AvatarName != string.Empty && AvatarName != null)
            {
                for (int j = 0; j < AvatList.Count; j++)
                {
                    // The first profile that matches both fields wins, so later duplicates are
                    // never picked.
                    if (AvatList[j].m_Name == AvatarName && AvatList[j].m_TexNum == AvatarId)
                    {
                        m_AAvatarSlot[i] = AvatList[j];
                        break;
                    }
                }
            }
        }
        #endregion
        #region LOAD SLOT
        // Because this copies PrefMgr.m_SlotSelected, the slot-changed branch in
        // SetSelectedPlayerSlot is skipped on the first call from Start.
        m_CurrentSlot = PrefMgr.m_SlotSelected;
        #endregion
    }

    /// <summary>
    /// Makes the avatar in m_CurrentSlot the current player, or clears the selection if the slot is
    /// empty. It then reloads the chapter data when the slot differs from the saved one, and it
    /// always refreshes the avatar display and rebuilds the dragons.
    /// </summary>
    void SetSelectedPlayerSlot(bool _DoSave = false)
    {
        // m_CurrentSlot must be within the array; the slot navigation methods keep it within 0 to
        // Length - 1.
        PlPlayerAvatar Avatar = m_AAvatarSlot[m_CurrentSlot];

        if (Avatar != null)
        {
            PlPlayerMgr.LoadPlayer(Avatar);
            PlPlayerMgr.SetCurrentLevelDesign();


            // Only a slot that holds a player is written as the slot to save; an empty slot is
            // never saved as the player's slot.
            if (_DoSave)
            {
                PrefMgr.m_SlotToSave = m_CurrentSlot;
                PrefMgr.SavePrefs();
            }

            ScDiploma.InitDiplomaUnlocked();
        }
        else
        {
            PlPlayerMgr.m_IsPlayerSelected = false;
        }

        // A change of slot means a different player, so the chapter list is cleared and restarted.
        // The extras button is shown only when the new slot holds a player, and only then is its
        // lock state refreshed.
        if (PrefMgr.m_SlotSelected != m_CurrentSlot)
        {
            PrefMgr.m_SlotSelected = m_CurrentSlot;
            MthChapterBk.GetInstance().ClearChapterList();
            MthChapterBk.GetInstance().Start();

            // Disable Extra Button
            m_ExtrasPopup.m_BtOpenPopup.SetActive( PlPlayerMgr.m_IsPlayerSelected );
            if (PlPlayerMgr.m_IsPlayerSelected)
            {
                m_ExtrasPopup.UpdateBtUnlockState();
            }
        }

        // Must run after m_IsPlayerSelected has been updated above, since the buttons and avatar
        // depend on it.
        UpdateSelectedAvatarTexture();


        CreateDragonList();
    }


    /// <summary>
    /// Returns which dragon picture number an island shows: 1 for a locked chapter, otherwise the
    /// index of the last unlocked level that ScMenuChapBase finds for that chapter.
    /// </summary>
    int GetIslandDragonId(int chapterId)
    {
        // First level of current chapter is always available
        int dragonType = 1;

        // Get last currently unlocked level
        PlPlayerStatus currPlayer = PlPlayerMgr.m_CurrentPlayer;
        // Reads the chapter status of m_CurrentPlayer, creating it if it is missing, so it needs a
        // current player.
        PlPlayerStatus.ChapterStatus currChapStatus = currPlayer.GetOrCreateChapterStatus(chapterId);
        if (false == currChapStatus.IsLocked())
        {
            dragonType = ScMenuChap.FindLastUnlockedLevelIdxForChapter(currPlayer, chapterId);
        }

        return dragonType;
    }

    /// <summary>
    /// Adds the star button only once: ButtonMgr is checked for an existing "ClaimDiploma" button,
    /// so repeated calls do not add it twice.
    /// </summary>
    protected void CreateClaimDiplomaButton()
    {
        if (ScDiploma.IsDiplomaUnlocked() || ScDiploma.IsDiplomaInterUnlocked())
        {
            if (!PlPlayerMgr.m_CurrentPlayer.IsDiplomaClaimed() && ButtonMgr.getSingleton().GetBt("ClaimDiploma") == null)
            {
                m_TexDiplomaButton = (Texture2D)Resources.Load("Images/MenuWin2/etoile");

                // The position is given as screen fractions, 85 percent across and 80 percent up,
                // and the button's centre is half the texture size.
                Vector2 ButtonPixelPos = new Vector2(0.85f, 0.80f);
                Vector2 ButtonCenter = new Vector2(m_TexDiplomaButton.width * 0.5f, m_TexDiplomaButton.height * 0.5f);

                m_BtClaimDiploma = new Button("ClaimDiploma", ButtonPixelPos, ButtonCenter, m_TexDiplomaButton, null, m_TexDiplomaButton);
                m_BtClaimDiploma.InputUp += new Button.BtEvent(OnClaimDiplomaBtnClicked);

                ButtonMgr.getSingleton().AddBouton(m_BtClaimDiploma);
            }
        }
    }

    /// <summary>
    /// Opens the full diploma scene when the full diploma is unlocked, and the intermediate one
    /// otherwise.
    /// </summary>
    void OnClaimDiplomaBtnClicked()
    {
        PlayClickButtonSound();
        // Clears the return scene first; LoadScene then sets it back to "Intro" before loading.
        m_SceneToLoadBackOnReturn = string.Empty;

        // Load Diploma Scene
        if (ScDiploma.IsDiplomaUnlocked())
        {
            LoadScene("ScDiploma");
        }
        else
        {
            LoadScene("ScDiplomaInter");
        }
    }

    #endregion

    #region ISLAND

    /// <summary>
    /// Finds the objects named Island1 up to IslandNB_ISLANDS, adapts their GUI rects to the screen
    /// once, and gives each one a first random movement target. Islands that are not found are
    /// skipped, which moves later islands down to lower indexes.
    /// </summary>
    void CreateIslandList()
    {
        m_IslandList.Clear();
        m_IslandPosTargetList.Clear();

        for (int i = 0; i < ScMenuChapBase.NB_ISLANDS; ++i)
        {
            GameObject island = GameObject.Find("Island" + (i + 1));

            if (island != null)
            {
                // Adapting here, once at start, means later dragon placement reads the island rect
                // after screen adaptation.
                island.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(island.guiTexture.pixelInset, false);
                m_IslandList.Add(island);

                // Init Island Position Target
                m_IslandPosTargetList.Add(GetRandomIslandMvtDir());
            }
        }
    }

    /// <summary>
    /// Rebuilds every dragon. It destroys the old textures and dragon objects, loads the picture
    /// for each chapter's unlock level, and parents a new GUI texture to the island. Chapter status
    /// is read under the play level design, and the practice design is switched back on for side B.
    /// </summary>
    void CreateDragonList()
    {
        // Switches to the play level design so that unlock states come from the main game, even on
        // side B.
        PrefMgr.TogglePlayLevelDesign();

        #region Destroy Dragon Texture
        // Frees the textures from the previous build before the list is cleared, so a rebuild does
        // not keep the old ones loaded.
        if (m_DragonTexList.Count > 0)
        {
            for (int i = 0; i < m_DragonTexList.Count; i++)
            {
                Texture2D BufferTex = m_DragonTexList[i];
                TextureUtil.DestroyTex(ref BufferTex);
            }
        }
        #endregion

        m_DragonTexList.Clear();

        PlPlayerMgr.SetCurrentLevelDesign();

        #region FILL DRAGON LIST
        // Indexes m_IslandList up to NB_ISLANDS, so every island from Island1 onward must have
        // been found by CreateIslandList.
        for (int i = 0; i < ScMenuChapBase.NB_ISLANDS; i++)
        {
            // On side A with no player, the island is hidden and skipped. On side B, the island is
            // hidden but its dragon is still rebuilt. On side A with a player, the island is
            // shown.
            GameObject Island = m_IslandList[i];

            // Hide Island when in B side
            if (PlPlayerMgr.m_IsPlayerSelected == false || IsSideB())
            {
                Island.SetActive(false);

                // Let Dragons Displayed when in B side (cf. spec)
                if (IsSideA())
                {
                    continue;
                }
            }
            if (IsSideA())
            {
                Island.SetActive(true);
            }

            // Any existing object with this dragon's name is destroyed before a new one is made,
            // so a rebuild never leaves two of them.
            GameObject DragonGo = GameObject.Find("dragon" + (i + 1));

            #region DESTROY EXISTING DRAGON OBJECT
            if (DragonGo != null)
            {
                GameObject.Destroy(DragonGo);
            }
            #endregion

            #region LOAD DRAGON TEXTURE
            Texture2D DragonTex = null;

            // Check Chapter status
            int currentIslandId = i;
            // The island index is also the chapter id. For island index 2 with dragon 3, the path
            // becomes "DragonsQuarter/L3_03"; since "_0" is fixed, a dragon id of 12 would give
            // "_012".
            int dragonId = GetIslandDragonId(currentIslandId);

            // Get Island name
            string dragonTexPath = "DragonsQuarter/L" + (currentIslandId + 1) + "_0" + dragonId;

            // Check DragonsQuarter.zip
            TextureUtil.LoadFromBytes(ref DragonTex, dragonTexPath, TextureUtil.DoUponMissing.JUST_WARN);

            // Check DragonsQuarter.zip
            if (null == DragonTex)
            {
                // A missing picture stops the rebuild with an exception, so the dragons after it
                // are not created.
                throw new Exception("Resource '" + dragonTexPath + "' not found");
            }
            
            m_DragonTexList.Add (DragonTex);
            #endregion

            #region INIT DRAGON GO
            DragonGo = new GameObject ("dragon" + (i + 1));
            DragonGo.transform.parent = Island.transform;
            // Placed just in front of the island in z, so the dragon draws over the island.
            DragonGo.transform.localPosition = new Vector3 (0f, 0f, Island.transform.localPosition.z + 1f);

            GUITexture IslandGt = Island.guiTexture;
            GUITexture DragonGt = DragonGo.AddComponent<GUITexture> ();
            DragonGt.texture = m_DragonTexList [i];
            
            Texture2D IslandTex = Island.guiTexture.texture as Texture2D;
            
            float Pixel_Width_Dragon = DragonTex.width * m_DragonZoom;
            float Pixel_Height_Dragon = DragonTex.height * m_DragonZoom;
            
            // Puts the dragon at the island's horizontal centre and half its own height below the
            // island's top edge. With a 256 by 200 island and a 128 by 96 dragon at zoom 1, this
            // gives (64, 152) before screen adaptation.
            Vector2 DragonDrawPos = GUIUtil.AdaptToScreen ( new Vector2 (IslandTex.width / 2f - Pixel_Width_Dragon / 2f, IslandTex.height - Pixel_Height_Dragon / 2f), false );
                        
            // Square dragon ratio
            Pixel_Width_Dragon *= GUIUtil.AdaptScreenWidthFactor();
            Pixel_Height_Dragon *= GUIUtil.AdaptScreenHeightFactor();
            
            // The offset is added to the island's adapted rect, and the size is scaled separately
            // on each axis by the screen factors.
            Rect DrawRect = new Rect ( IslandGt.pixelInset.x + DragonDrawPos.x, IslandGt.pixelInset.y + DragonDrawPos.y ,Pixel_Width_Dragon, Pixel_Height_Dragon );
            DragonGt.pixelInset = DrawRect;
            #endregion
        }
        #endregion

        // reset back to current level design
        if (IsSideB())
        {
            // Restores the practice design for side B, which was replaced at the top of this
            // method.
            PrefMgr.TogglePracticeLevelDesign();
        }
    }
    #endregion

    #region INTRO 1
    //------------------------------------------------------- NEW PROFILE SELECTION
    int GetNextUsedSlot(int _CurrentSlot, int _NbSlotParsed)
    {
        // Wraps to slot 0 after the last slot, and recurses past empty slots. With four slots,
        // starting at 1 with slots 2 and 3 empty, it visits 2, then 3, then returns 0.
        _CurrentSlot++;
        if (_CurrentSlot == m_AAvatarSlot.Length)
        {
            _CurrentSlot = 0;
        }

        // The count stops the recursion once every slot has been looked at, so when all slots are
        // empty it returns an empty slot instead of looping forever.
        if (m_AAvatarSlot[_CurrentSlot] == null && _NbSlotParsed < m_AAvatarSlot.Length)
        {

            _CurrentSlot = GetNextUsedSlot(_CurrentSlot, ++_NbSlotParsed);
        }

        return _CurrentSlot;
    }

    /// <summary>
    /// When the current slot is empty, it jumps to the next used slot. Otherwise it moves one step
    /// forward, which may land on an empty slot, where SetSelectedPlayerSlot clears the selection.
    /// </summary>
    void GoToNextProfileSlot()
    {
        //---------------------------- TRICK / WORKAROUND
        if (m_AAvatarSlot[m_CurrentSlot] == null)
        {
            int _NbSlotParsed = 0;
            m_CurrentSlot = GetNextUsedSlot(m_CurrentSlot, _NbSlotParsed);
        }
        else
        {
            m_CurrentSlot++; //----------------------------
            if (m_CurrentSlot == m_AAvatarSlot.Length)
            {
                m_CurrentSlot = 0;
            }
        }

        SetSelectedPlayerSlot(true);
    }

    /// <summary>
    /// Mirrors GetNextUsedSlot going backward: it wraps from 0 to the last slot and recurses past
    /// empty slots until every slot has been counted.
    /// </summary>
    int GetPrevUsedSlot(int _CurrentSlot, int _NbSlotParsed)
    {
        _CurrentSlot--;
        if (_CurrentSlot < 0)
        {
            _CurrentSlot = m_AAvatarSlot.Length - 1;
        }

        if (m_AAvatarSlot[_CurrentSlot] == null && _NbSlotParsed < m_AAvatarSlot.Length)
        {

            _CurrentSlot = GetPrevUsedSlot(_CurrentSlot, ++_NbSlotParsed);
        }

        return _CurrentSlot;
    }

    /// <summary>
    /// Decides on m_IsPlayerSelected rather than on the slot's content: with no selected player it
    /// skips to the previous used slot, otherwise it moves one step back with wraparound.
    /// </summary>
    void GoToPrevProfileSlot()
    {
        if(PlPlayerMgr.m_IsPlayerSelected == false)
        {
            int _NbSlotParsed = 0;
            m_CurrentSlot = GetPrevUsedSlot(m_CurrentSlot, _NbSlotParsed);
        }
        else
        {
            m_CurrentSlot--;
            if (m_CurrentSlot < 0)
            {
                m_CurrentSlot = m_AAvatarSlot.Length - 1;
            }
        }

        SetSelectedPlayerSlot(true);
    }
    #endregion

    #region Update
    /// <summary>
    /// Per-frame entry point.
    /// </summary>
    public void Update()
    {
        #region Popup
        // When no popup is open and DoUpdate returns true, the rest of this frame is skipped.
        if (!m_AgeGatePopUp.IsOpened
        && !VALROVIA.MoreGames.MoreGamesPopup.m_IsOpen
        && !ExtrasPopup.m_IsOpen
        && DoUpdate())
        {
            return;
        }
        #endregion

        // Only one of the intro or question handlers runs each frame, chosen by m_State.
        switch (m_State)
        {
            case State.Intro: UpdateIntro(); break;
            case State.Question: UpdateQuestion(); break;
        }
    }

    void UpdateIntro()
    {
        m_ActionFirstPage.Update();
        
        
        #region FLIP BACKGROUND
        // Menu clicks are ignored while any popup is open, so a click meant for the popup cannot
        // also act on the page behind it.
        if (!m_AgeGatePopUp.IsOpened 
        && !VALROVIA.MoreGames.MoreGamesPopup.m_IsOpen
        && !ExtrasPopup.m_IsOpen)
        {
            HandleClicks();
        }
        #endregion

        // When BACK button is pushed
        if (IsUserTriggersBack())
        {
            // Back closes only the top-most popup, checked in the order age gate, more games,
            // extras.
            if (m_AgeGatePopUp.IsOpened)
            {
                m_AgeGatePopUp.Reset();
            }
            else if (m_MoreGamesPopup.IsOpened)
            {
                m_MoreGamesPopup.Show(false);
            }
            else if (m_ExtrasPopup.IsOpened)
            {
                m_ExtrasPopup.Show(false);
            }
        }
    }

    /// <summary>
    /// Runs the quit question. While it is shown, the more-games button and its collider are turned
    /// off so that clicks cannot reach it.
    /// </summary>
    void UpdateQuestion()
    {
        m_Question.Update();


        if( m_BtOpenMoreGames.enabled == true )
        {
            m_BtOpenMoreGames.enabled = false;
            m_BtOpenMoreGames.gameObject.collider.enabled = false;
        }

        // A Yes answer quits. A No answer returns to Intro and turns the more-games button back
        // on. Either way, m_Answered is reset so the answer is handled only once.
        if (m_Question.m_Answered)
        {
            if (m_Question.m_AnswerYes)
            {
                OnApplicationQuit();
            }
            else
            {
                m_State = ScIntro.State.Intro;

                m_BtOpenMoreGames.enabled = true;
                m_BtOpenMoreGames.gameObject.collider.enabled = true;
            }

            m_Question.m_Answered = false;
        }
    }
    #endregion



    /// <summary>
    /// Returns true when the back press has been handled: while the scene is being left, or when
    /// back in Intro state opens the quit question.
    /// </summary>
    protected override bool HandleOnScBackButton()
    {
        if (LeavingScene() == true)
            return true;

        if (m_State == State.Intro)
        {
            if (IsUserTriggersBack())
            {
                PlayClickButtonSound();
                OnApplicationQuitConfirm();

                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Checks each menu hit area for a press and runs its action. Several checks can pass in one
    /// frame: a press on the avatar area can start both the chapter or practice menu and the
    /// profile menu.
    /// </summary>
    void HandleClicks()
    {
        // About
        if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectWeb))
        {
            PlayClickButtonSound();
            OpenAgeGatePopUp("ScAbout");
        }


        if (IsSideA())
        {
            if (m_ActionFirstPage.m_ButPlay.activeSelf)
            {
                // On side A, Play and the avatar area both open the chapter menu, but only while
                // the Play button is shown, which means a player is selected.
                if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectPlay) || MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(m_AvatarTexRect, false)))
                {
                    PrefMgr.TogglePlayLevelDesign();
                    OnClickLoadChapterMenu();
                }
            }
        }

        // On side B, this check does not test whether the Practice button is active.
        if (IsSideB())
        {
            if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButPractice) || MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(m_AvatarTexRect, false)))
            {
                OnClickLoadPracticeMenu();
            }
        }


        if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectNextProfile))
        {
            PlayClickButtonSound();
            GoToNextProfileSlot();
        }

        if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectPrevProfile))
        {
            PlayClickButtonSound();
            GoToPrevProfileSlot();
        }

        //Load Profil Menu
        if ((m_ActionFirstPage.m_ButCreateProfile.activeSelf && MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectCreateProfile))
            || MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectModifyProfile)
            || MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(m_AvatarTexRect, false)))
        {
            // Create Profile counts only while its button is active. Modify Profile and the avatar
            // area are always tested.
            OnClickLoadProfileMenu();
        }

        if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButEditor))
        {
            OnClickEditor();
        }

        //Change side
        if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButSide))
        {
            OnClickChangeSide();
        }

        // The quit button is optional, and it responds only while its GUI texture is enabled.
        if (m_ActionFirstPage.m_ButQuit != null)
        {
            if (m_ActionFirstPage.m_ButQuit.guiTexture.enabled)
            {
                if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectQuit))
                {
                    PlayClickButtonSound();
                    OnApplicationQuitConfirm();
                }
            }
        }

        if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButHallOfFame))
        {
            PlayClickButtonSound();
            LoadLevel("ScHallOfFame");
        }
    }
    #region ISLAND MOVEMENT
    /// <summary>
    /// Returns a random target offset with each axis in the range plus or minus m_MaxIslandMvtDist.
    /// The Vector3 is converted to a Vector2 and its z is dropped.
    /// </summary>
    Vector2 GetRandomIslandMvtDir()
    {
        float x = UnityEngine.Random.Range(-1f, 1f);
        float y = UnityEngine.Random.Range(-1f, 1f);

        Vector2 moveDir = new Vector3 (x * m_MaxIslandMvtDist, y * m_MaxIslandMvtDist);

        return moveDir;
    }

    /// <summary>
    /// Moves each active island one step of m_IslandMvtSpeed toward its target. The direction is
    /// worked out before a new target is picked, so the step taken on arrival still points toward
    /// the old target.
    /// </summary>
    void ComputeIslandsRandomMvt()
    {
        for(int i = 0;  i < m_IslandList.Count; ++i)
        {
            GameObject island = m_IslandList[i];

            #region Island Movement No Having Movable
            // Hidden islands do not move and keep their current target.
            if (island.activeSelf == false)
            {
                continue;
            }
            #endregion

            #region Island Movement Having Movable
            Vector2 islandCurrentPos = new Vector2(island.transform.localPosition.x, island.transform.localPosition.y);
            // The target is compared with the island's local x and y; z is never changed.
            Vector2 movingVector = m_IslandPosTargetList[i] - islandCurrentPos;
            float sqrDistFromTargetPos = Vector2.SqrMagnitude(movingVector);

            // if island reach target position
            if (sqrDistFromTargetPos <= m_IslandMvtSpeed * m_IslandMvtSpeed)
            {               
                // Compute a new Target position for island
                m_IslandPosTargetList[i] = GetRandomIslandMvtDir();
            }

            // The step uses the normalized direction, so its length is always m_IslandMvtSpeed.
            // When the island sits exactly on its target, the normalized vector is zero and the
            // island does not move in that step.
            Vector3 movedPos = island.transform.localPosition;
            movedPos.x += m_IslandMvtSpeed * movingVector.normalized.x;
            movedPos.y += m_IslandMvtSpeed * movingVector.normalized.y;
            movedPos.z = island.transform.localPosition.z;
            // Update island current position
            island.transform.localPosition = new Vector3(movedPos.x, movedPos.y, movedPos.z);
            #endregion
        }
    }

    /// <summary>
    /// Moving the islands in FixedUpdate keeps their speed tied to fixed steps rather than to the
    /// frame rate.
    /// </summary>
    void FixedUpdate()
    {
        ComputeIslandsRandomMvt();
    }

    #endregion

    //------------------------------------------------------- AGEGATE
    void OpenAgeGatePopUp(string _ScToLoad)
    {
        // The target scene is loaded only from the age gate's success callback.
        m_AgeGatePopUp.Open(
            delegate
            {
                LoadLevel(_ScToLoad, true);
            }
        );
    }

    // Display Info
    protected override void OnGUI()
    {
        base.OnGUI();

        // While the scene is being left, the menu and question are not drawn, but the popup camera
        // still renders.
        if (!LeavingScene())
        {
            OnGUIIntro();

            if (m_State == State.Question)
            {
                OnGUIQuestion();
            }
        }

        if (m_CamPopup != null) m_CamPopup.Render();
    }

    /// <summary>
    /// Draws the version label when enabled, then the page's own GUI, then the buttons managed by
    /// ButtonMgr.
    /// </summary>
    void OnGUIIntro()
    {
        if (PrefMgr.m_ShowVersion)
        {
            GUI.Label(new Rect(10, 10, 200, 100), "Version " + PrefMgr.GetFullDisplayVersionNumber());
        }

        m_ActionFirstPage.OnGUI();
		ButtonMgr.getSingleton().BtMgrOnGUI();

        
        
    }


    void OnGUIQuestion()
    {
        m_Question.OnGUI();
        
    }


    //------------------------------------------------------- OPEN URL
    static public void OpenUrl(string _url, string _title, bool _forceNewPage = false)
    {
        Application.OpenURL(_url);
    }

    #region Buttons
    /// <summary>
    /// Leaving for the profile scene ends the page action first and sets the level type to Game.
    /// </summary>
    void OnClickLoadProfileMenu()
    {
        if (LeavingScene()) return; // prevent multiple calls if player spams the screen


        m_ActionFirstPage.EndAction();
        PlayClickButtonSound();

        ScInfoMgr.m_LevelType = ScInfoMgr.LevelType.Game;
        LoadLevel("ScProfile3");
    }

    void OnClickLoadChapterMenu()
    {
        if (LeavingScene()) return; // prevent multiple calls if player spams the screen


        // Sends the game-start notifications before the scene changes.
        AllMgrPref.Notification_GameStart();
        GamingStatsMgr.GetInstance().NotifyGamePlay();

        m_ActionFirstPage.EndAction();
        PlayClickButtonSound();

        ScInfoMgr.m_LevelType = ScInfoMgr.LevelType.Game;

        // Check if player star count is 0
        var _currChapter = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(0);
        // A player with no stars in chapter 0, and without a fully opened level design, is sent to
        // the first intro level instead of the chapter menu.
        if (_currChapter.CountNbStars() == 0 && false == PlPlayerMgr.m_CurrentPlayer.IsLevelDesignFullyOpen())
        {
            LoadLevel("IntroLevel1");
        }
        else
        {
            LoadLevel(PrefMgr.m_Game_MenuChapitre);
        }
    }

    /// <summary>
    /// Switches to the practice level design and restarts the chapter list, so the practice menu
    /// reads practice chapters.
    /// </summary>
    public void OnClickLoadPracticeMenu()
    {
        if (LeavingScene()) return; // prevent multiple calls if player spams the screen


        PrefMgr.TogglePracticeLevelDesign();
        MthChapterBk.GetInstance().ClearChapterList();
        MthChapterBk.GetInstance().Start();

        GamingStatsMgr.GetInstance().NotifyGamePlay();

        m_ActionFirstPage.EndAction();
        PlayClickButtonSound();

        ScInfoMgr.m_LevelType = ScInfoMgr.LevelType.Game;
        LoadLevel(PrefMgr.m_Game_MenuChapPractice);
    }
    #endregion    

    /// <summary>
    /// Sets the level type to Editor and calls Application.LoadLevel directly rather than the
    /// scene's LoadLevel helper.
    /// </summary>
    void OnClickEditor()
    {
        if (LeavingScene()) return; // prevent multiple calls if player spams the screen

        
        m_ActionFirstPage.EndAction();
        PlayClickButtonSound();

        ScInfoMgr.m_LevelType = ScInfoMgr.LevelType.Editor;
        Application.LoadLevel("ScCreateChapter");
    }

    /// <summary>
    /// Flips the static side, updates the page buttons, and shows islands only on side A with a
    /// selected player. The dragons are not rebuilt here.
    /// </summary>
    public void OnClickChangeSide()
    {
        if (LeavingScene()) return; // prevent multiple calls if player spams the screen

        
        PlayClickButtonSound();

        m_IsSideA = !m_IsSideA;
        m_ActionFirstPage.ChangeSide();

        foreach (var island in m_IslandList)
        {
            island.SetActive(IsSideA() &&  PlPlayerMgr.m_IsPlayerSelected);
        }

        // Clears the chapter list after a side change so that chapters from the old side are not
        // kept.
        MthChapterBk.GetInstance().ClearChapterList();
    }


    // == About
    void OnApplicationQuitConfirm()
    {
        // load  the menu question
        m_Question.Start("Intro.ConfirmQuit" );
        // Changes state after Start, so the question is ready before the next UpdateQuestion and
        // OnGUIQuestion run.
        m_State = State.Question;
    }
    /// <summary>
    /// Sends the quit statistic and ends the page action before the application is closed.
    /// </summary>
    void OnApplicationQuit()
    {
        GamingStatsMgr.GetInstance().NotifyGameQuit();

        m_ActionFirstPage.EndAction();
        Quit();
    }

    //------------------------------------------------------- LOADER
    public void LoadScene(string _SceneName)
    {
        // Sets "Intro" as the return scene before loading, overwriting any value set earlier.
        m_SceneToLoadBackOnReturn = "Intro";
        LoadLevel(_SceneName, true);
    }

    #region Quit
    void Quit()
    {
        Application.Quit();
    }
    #endregion


    #region Kill

    /// <summary>
    /// Drops references to textures, page buttons and islands when the scene is killed. After this
    /// runs, m_ActionFirstPage and m_IslandList are null, so methods that use them must not be
    /// called afterward.
    /// </summary>
    public override void Kill()
    {
        m_NoAvatarTex = null; 

        m_TexBackButtonDown = null;
        m_TexBackButtonUp = null;
        m_TexHintButton = null;
        m_TexOptionButtonDown = null;
        m_TexOptionButtonUp = null;
        m_TexReplayButtonDown = null;
        m_TexReplayButtonUp = null;
        m_TexReportBugButton = null;
        m_TexUndoButtonDown = null;
        m_TexUndoButtonUp = null;

        m_ActionFirstPage.m_ButCreateProfile = null;
        m_ActionFirstPage.m_ButEditor = null;
        m_ActionFirstPage.m_ButModifyProfile = null;
        m_ActionFirstPage.m_ButPlay = null;
        m_ActionFirstPage.m_ButNextProfile = null;
        m_ActionFirstPage.m_ButQuit = null;
        m_ActionFirstPage.m_ButSide = null;
        m_ActionFirstPage.m_ButPlay = null;
        m_ActionFirstPage = null;

        // Each island entry is set to null before the list is cleared and dropped; the island
        // objects themselves are not destroyed here.
        if (m_IslandList != null)
        {
            for (int i = 0; i < m_IslandList.Count; i++)
            {
                m_IslandList[i] = null;
            }
            m_IslandList.Clear();
            m_IslandList = null;
        }
    }
    #endregion
}
