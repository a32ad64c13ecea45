/*
 * Draws and drives the effects attached to the x cards of the current equation: chain textures
 * over each card during OnGUI, one FxBox prefab instance and one particle emitter per card, and a
 * timed radar frame around a randomly chosen card. The conversions between standard-screen GUI
 * coordinates and particle local positions depend on the static m_StdSize, which either
 * constructor fills from ScreenMgr.ScreenStandard. FxBox instances and particle clones are all
 * parented under the scene object "ParticleCaisseAll", so the kill method of either kind destroys
 * both. Boxes are paired with cards through a dictionary, and particles by list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MthDrawX
{
    /// <summary>
    /// Shared by every instance and by the static conversion methods. It stays zero until a
    /// constructor runs, and until then the divisions in ParticuleV2ToV3 and ParticuleV3ToV2 give
    /// non-finite floats.
    /// </summary>
    public static Vector2 m_StdSize = Vector2.zero;

    /// <summary>
    /// Lazily loaded chain textures, where slot i holds "chain0" + (i + 1). The six slots cap the
    /// number of chains drawn per card.
    /// </summary>
    Texture2D[] m_ATexChain = new Texture2D[6];
    int m_NbChain = 0;

    // Pour les boxes 
    public MthLevelInst m_LvlInstanceRoot;

    /// <summary>
    /// Maps each spawned FxBox component to the card it follows. The component is the key, so a
    /// removal can destroy its GameObject directly.
    /// </summary>
    Dictionary<FxBox, MthCardBase> m_DFxBox = new Dictionary<FxBox,MthCardBase>();
    GameObject m_FxBoxPrefab = null;
    /// <summary>
    /// Scratch list for FxBoxUpdate, because entries cannot be removed from m_DFxBox while it is
    /// being enumerated.
    /// </summary>
    List<FxBox> m_LFxBoxToRemove = new List<FxBox>();

    // Particule effect
    List<GameObject> m_LXParticleEmitter = new List<GameObject>();
    public GameObject m_ParticleX = null;

    // for radar feature (show us the lines on which we could work)
    ActionRadarDetector m_ActionRadar = null;
    /// <summary>
    /// Time.time of the last radar start, used for the 30 second cool-down in UpdateRadar.
    /// </summary>
    float m_TimeLastRadar = 0.0f;
    /// <summary>
    /// The card whose centre the running radar follows on every update.
    /// </summary>
    MthCardBase m_RadarCenter = null;

    public MthDrawX()
    {
        m_StdSize.x = ScreenMgr.ScreenStandard.width;
        m_StdSize.y = ScreenMgr.ScreenStandard.height;
    }
    public MthDrawX(MthLevelInst _Root)
    {
        m_LvlInstanceRoot = _Root;
        m_ActionRadar = null;
        m_StdSize.x = ScreenMgr.ScreenStandard.width;
        m_StdSize.y = ScreenMgr.ScreenStandard.height;
    }

    /// <summary>
    /// Loads texture slot _WhichChain on first use, then draws it centred on the card's visible
    /// rect at its own size scaled by PrefMgr.m_CardZoomFactor. Example: a card rect 100 wide, a
    /// texture 120 wide and zoom 1 give dw = 20, so x moves 10 left, width becomes 120 and the
    /// texture overhangs 10 on each side. _WhichChain must be 0 to 5.
    /// </summary>
    public void OnGUIDrawOneChain(MthCardBase mcb, int _WhichChain)
    {
        if (m_ATexChain[_WhichChain] == null)
        {
            m_ATexChain[_WhichChain] = (Texture2D)Resources.Load("Images/Fx/Chain/chain0" + (1 + _WhichChain));
        }

        Rect recWorld = mcb.GetVisibleCardRect();

        float dw = m_ATexChain[_WhichChain].width * PrefMgr.m_CardZoomFactor - recWorld.width;
        float dh = m_ATexChain[_WhichChain].height * PrefMgr.m_CardZoomFactor - recWorld.height;

        recWorld.x -= dw / 2.0f;
        recWorld.y -= dh / 2.0f;

        recWorld.width = m_ATexChain[_WhichChain].width * PrefMgr.m_CardZoomFactor;
        recWorld.height = m_ATexChain[_WhichChain].height * PrefMgr.m_CardZoomFactor;

        GUI.DrawTexture(recWorld.AdaptToScreenR(), m_ATexChain[_WhichChain]);
    }

    public void OnGUIDrawAllChain(MthCardBase mcb, int NbChain)
    {
        // Clamps the count to the six texture slots. A zero or negative count draws nothing.
        int _NbChainMax = Mathf.Min(NbChain, m_ATexChain.Length);
        for (int _WhichChain = 0; _WhichChain < _NbChainMax; _WhichChain++)
        {
            OnGUIDrawOneChain(mcb, _WhichChain);
        }
    }


    /// <summary>
    /// Dessin des caisses elle meme
    /// </summary>
    /// <param name="LCardX"></param>
    public void OnGUIDrawBoxChain(List<MthCardBase> LCardX)
    {
        // Element counts of each side of the equation line, taken from CountElt.
        MthCardLine mcl = MthLevelFunc.GetEqtLine();
        int NbLeft = mcl.m_LeftSide.CountElt();
        int NbRight = mcl.m_RightSide.CountElt();

        // The first pass counts the x cards on each board. The second pass adds that count to the
        // chain count of the x cards on the opposite side.
        int NbLeftExt = 0;
        int NbRightExt = 0;
        foreach (MthCardBase mcbX in LCardX)
        {
            if (MthLevelFunc.CardIsOnLeftBoard(mcbX))
            {
                NbLeftExt++;
            }
            else
            {
                NbRightExt++;
            }
        }

        // Each x card gets (elements on its own side - 1) + (x cards on the other side) chains.
        // Example: with 3 elements on the left, 2 on the right, one x on the left and two on the
        // right, the left x gets 2 + 2 = 4 chains and each right x gets 1 + 1 = 2.
        int _NbChain = 0;
        foreach (MthCardBase mcbX in LCardX)
        {
            if (MthLevelFunc.CardIsOnLeftBoard(mcbX))
            {
                _NbChain = (NbLeft - 1) + NbRightExt;
            }
            else
            {
                _NbChain = (NbRight - 1) + NbLeftExt;
            }
            OnGUIDrawAllChain(mcbX, _NbChain);
        }
    }

    /// <summary>
    /// Maps a standard-screen GUI point to a particle local position. The screen centre goes to the
    /// origin, and the vertical span becomes 11.4 units with y flipped, so the top edge sits at
    /// +5.7 and the bottom at -5.7. The horizontal span becomes 11.4 units times the real screen
    /// aspect ratio, so on a 16:9 screen the right edge lands near x = 10.13.
    /// </summary>
    public static Vector3 ParticuleV2ToV3(Vector2 _V)
    {
        Vector3 _NewV = new Vector3();
        _NewV.x = (_V.x - m_StdSize.x / 2.0f) * 11.4f / m_StdSize.x * Screen.width / Screen.height;
        _NewV.y = -(_V.y - m_StdSize.y / 2.0f) * 11.4f / m_StdSize.y;
        _NewV.z = 0.0f;
        return _NewV;
    }

    /// <summary>
    /// The exact inverse of ParticuleV2ToV3: it turns a particle local position back into
    /// standard-screen GUI coordinates and drops z.
    /// </summary>
    public static Vector2 ParticuleV3ToV2(Vector3 _V)
    {
        Vector2 _NewV = new Vector2();
        float w = 11.4f / m_StdSize.x * Screen.width / Screen.height;
        _NewV.x = _V.x / w + m_StdSize.x / 2.0f;
        _NewV.y = -_V.y * m_StdSize.y / (11.4f) + m_StdSize.y / 2.0f;
        return _NewV;
    }

    /// <summary>
    /// Spawns one FxBox under "ParticleCaisseAll", links it to its card and records the pair. That
    /// scene object is looked up by name on every call and must exist.
    /// </summary>
    private void CreateNewFxBox(MthCardBase card)
    {
        GameObject fxBox = Object.Instantiate(m_FxBoxPrefab) as GameObject;
        fxBox.transform.parent = GameObject.Find("ParticleCaisseAll").transform;
        FxBox fxBoxScr = fxBox.GetComponent<FxBox>();
        fxBoxScr.m_Card = card;
        m_DFxBox.Add(fxBoxScr, card);
    }

    /// <summary>
    /// Loads the prefab once, then spawns one box per card. Calling it again with the same cards
    /// adds more boxes.
    /// </summary>
    public void FxBoxInit(List<MthCardBase> LCardX)
    {
        if (m_FxBoxPrefab == null)
        {
            m_FxBoxPrefab = Resources.Load("Anims/FxBox/FxBoxPrefab") as GameObject;
        }
        foreach (MthCardBase card in LCardX)
        {
            CreateNewFxBox(card);
        }
    }

    public void FxBoxSetVisible(bool isVisible)
    {
        foreach (KeyValuePair<FxBox, MthCardBase> fxBox in m_DFxBox)
        {
            fxBox.Key.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Starts each box's own disappear sequence, and the entries stay in m_DFxBox.
    /// </summary>
    public void FxBoxStartDisappear()
    {
        foreach (KeyValuePair<FxBox, MthCardBase> fxBox in m_DFxBox)
        {
            fxBox.Key.StartDisappear();
        }
    }

    public void FxBoxHide()
    {
        FxBoxSetVisible(false);
    }

    public void FxBoxShow()
    {
        FxBoxSetVisible(true);
    }

    /// <summary>
    /// Destroys every child of "ParticleCaisseAll", which also takes the emitter clones made by
    /// XParticleCompute, then forgets all boxes. Object.Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    public void FxBoxKill()
    {
        GameObject boxes = GameObject.Find("ParticleCaisseAll");
        if (boxes != null)
        {
            foreach (Transform fxBox in boxes.transform)
            {
                Object.Destroy(fxBox.gameObject);
            }
        }
        m_DFxBox.Clear();
    }

    /// <summary>
    /// Brings the boxes in line with LCardX: a card without a box gets one, and a box whose card
    /// has left the list is destroyed. ContainsValue and Contains are linear scans, so the cost
    /// grows with the square of the card count.
    /// </summary>
    public void FxBoxUpdate(List<MthCardBase> LCardX)
    {
        foreach (MthCardBase card in LCardX)
        {
            if (!m_DFxBox.ContainsValue(card))
            {
                CreateNewFxBox(card);
            }
        }

        // Checked after the adding loop, so a card replaced by another also passes this test.
        // Example: for boxes A and B and a new list [A, C], C gets a box, the count of 3 exceeds
        // 2, and B's box is removed.
        if (LCardX.Count < m_DFxBox.Count)
        {
            foreach (KeyValuePair<FxBox, MthCardBase> fxBox in m_DFxBox)
            {
                if (!LCardX.Contains(fxBox.Value))
                {
                    m_LFxBoxToRemove.Add(fxBox.Key);
                }
            }
            // Removal and destruction wait until enumeration ends, because changing a Dictionary
            // during enumeration throws InvalidOperationException.
            foreach (FxBox fxBoxScr in m_LFxBoxToRemove)
            {
                m_DFxBox.Remove(fxBoxScr);
                Object.Destroy(fxBoxScr.gameObject);
            }
            m_LFxBoxToRemove.Clear();
        }
    }

    /// <summary>
    /// Clones the scene object "ParticleCaisseSeule" until there is one emitter per card, places
    /// and recolours emitter i for card i, and switches off emission on any surplus emitter. The
    /// pool never shrinks.
    /// </summary>
    public void XParticleCompute(List<MthCardBase> LCardX)
    {
        if (m_ParticleX == null)
        {
            m_ParticleX = GameObject.Find("ParticleCaisseSeule");
        }
        while (m_LXParticleEmitter.Count < LCardX.Count)
        {
            GameObject cloneX = (GameObject)Object.Instantiate(m_ParticleX);
            cloneX.transform.parent = GameObject.Find("ParticleCaisseAll").transform;
            m_LXParticleEmitter.Add(cloneX);
        }

        // Position
        XParticleMove(LCardX);

        // Recto cards get a yellow and red five-step colour cycle, the others a green and blue
        // one. The animator's colorAnimation must hold at least five entries.
        for (int i = 0; i < LCardX.Count && i < m_LXParticleEmitter.Count; i++)
        {
            bool _IsRecto = LCardX[i].m_IsRecto;

            ParticleAnimator _pe = m_LXParticleEmitter[i].GetComponent<ParticleAnimator>();
            Color[] _LColor = _pe.colorAnimation;
            if (_IsRecto)
            {
                _LColor[0] = Color.yellow;
                _LColor[1] = Color.red;
                _LColor[2] = Color.yellow;
                _LColor[3] = Color.red;
                _LColor[4] = Color.yellow;
            }
            else
            {
                _LColor[0] = Color.green;
                _LColor[1] = Color.blue;
                _LColor[2] = Color.blue;
                _LColor[3] = Color.blue;
                _LColor[4] = Color.green;
            }
            _pe.colorAnimation = _LColor;
        }

        // Emitters left over from an earlier, longer card list are silenced rather than destroyed.
        for (int i = LCardX.Count; i < m_LXParticleEmitter.Count; i++)
        {
            m_LXParticleEmitter[i].particleEmitter.emit = false;
        }
    }

    /// <summary>
    /// Destroys every child of "ParticleCaisseAll", the FxBox instances included, and expects that
    /// object to exist.
    /// </summary>
    public void XParticleKill()
    {
        GameObject all = GameObject.Find("ParticleCaisseAll");
        foreach (Transform Px in all.transform)
        {
            Object.Destroy(Px.gameObject);
        }
    }

    public void XParticleShow(bool _ShowON)
    {
        for (int i = 0; i < m_LXParticleEmitter.Count; i++)
        {
            m_LXParticleEmitter[i].particleEmitter.emit = _ShowON;
        }
    }


    /// <summary>
    /// Centres emitter i on the m_WG2 rect of card i through ParticuleV2ToV3 and turns its emission
    /// on. XParticleCompute calls it before recolouring.
    /// </summary>
    public void XParticleMove(List<MthCardBase> _LCardX)
    {
        for (int i = 0; i < _LCardX.Count && i < m_LXParticleEmitter.Count; i++)
        {
            Rect newR = _LCardX[i].m_WG2;
            m_LXParticleEmitter[i].transform.localPosition = ParticuleV2ToV3(newR.center);
            m_LXParticleEmitter[i].particleEmitter.emit = true;
        }
    }

    /// <summary>
    /// Check if we have to start or stop an action of radar detector
    /// </summary>
    public void UpdateRadar(int _NbMove, int _NbBest, List<MthCardBase> _LCardX)
    {
        // With no radar running, one starts when the preference allows it and either the R key is
        // pressed, or the move count exceeds the best count by more than 5 and at least 30 seconds
        // have passed since the last start. Example: a best count of 10 needs 16 moves.
        if (m_ActionRadar == null)
        {
            if (PrefMgr.m_ShowRadarWhenWrong)
            {
                if ((_NbMove > _NbBest + 5 && Time.time > 30 + m_TimeLastRadar) || Input.GetKeyDown(KeyCode.R))
                {
                    m_ActionRadar = StartRadar(_LCardX);
                    if (m_ActionRadar != null)
                    {
                        m_ActionRadar.StartAction();
                    }
                    // Reset even when StartRadar returned null for an empty card list, so the
                    // automatic trigger waits another 30 seconds.
                    m_TimeLastRadar = Time.time;
                }
            }
        }
        else
        {
            // A running radar follows its card as it moves, and is released once DoAction reports
            // it has finished.
            m_ActionRadar.UpdateCenter(m_RadarCenter.m_WG2.center);
            if (!m_ActionRadar.DoAction())
            {
                m_ActionRadar = null;
            }
        }
    }

    /// <summary>
    /// Draw the radar if there's one 
    /// </summary>
    public void DrawRadar()
    {
        if (m_ActionRadar != null)
        {
            m_ActionRadar.OnGUI();
        }
    }

    /// <summary>
    /// Demarre un nouveau cadre servant de guide a l'utilisateur pour resoudre un probleme
    /// </summary>
    /// <returns></returns>
    public ActionRadarDetector StartRadar(List<MthCardBase> LCardX)
    {
        // No x card means no radar, and UpdateRadar then keeps m_ActionRadar null.
        if (LCardX.Count == 0)
        {
            return null;
        }
        ActionRadarDetector _Radar = new ActionRadarDetector();

        // From all the X, we select one randomly
        int _Idx = 0;
        if (LCardX.Count > 1)
        {
            // Random.Range with int arguments excludes the maximum, so any index from 0 to Count -
            // 1 can be drawn.
            _Idx = Random.Range(0, LCardX.Count);
        }

        // Kept so that UpdateRadar can recentre the radar on this card each frame.
        m_RadarCenter = LCardX[_Idx];
        _Radar.SetCenter(LCardX[_Idx].m_WG2.center);

        // We check on which side of the = this card is located on
        bool _CardOnLeftSide = MthLevelFunc.CardIsOnLeftBoard(LCardX[_Idx]);    // We check if the X currently examined is on the left or the right side of the screen. so we know the register to light up on the screen
        MthCardLine _EqtLine = MthLevelInst.m_Instance.GetEqtLine();
        // The chosen side is cast to MthCardGroupAdd, so the equation sides must be sum groups.
        MthCardGroupAdd _WhichBoard = (MthCardGroupAdd)(_CardOnLeftSide ? _EqtLine.m_LeftSide : _EqtLine.m_RightSide);

        // We list all the card that are around the X card selected, the other X cards won't be counted
        List<Rect> _LocalBlock = new List<Rect>();
        AddAllRect(_LocalBlock, _WhichBoard, LCardX[_Idx]);
        _Radar.SetLBlock(_LocalBlock);

        return _Radar;
    }
    /// <summary>
    /// Walks the group tree depth first, descends into every nested group, and adds the visible
    /// rect of each leaf card except _CardX.
    /// </summary>
    private void AddAllRect(List<Rect> _LR, MthCardGroupBase _mcgb, MthCardBase _CardX)
    {
        foreach (MthCardGroupBase.EqtGroupElt _ewe in _mcgb.m_LEqtGroupElt)
        {
            if (_ewe.m_Value is MthCardGroupBase)
            {
                AddAllRect(_LR, (MthCardGroupBase)_ewe.m_Value, _CardX);
            }
            else if (_ewe.m_Value != _CardX)    // We don't compute the card itself because we don't want any space (at least for a miniute)
            {
                _LR.Add(_ewe.m_Value.GetVisibleCardRect());
            }
        }
    }
}
