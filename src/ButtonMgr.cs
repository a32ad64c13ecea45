using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button registry that delays adds and removes until the next Update, so the list isn't changed
/// while it is being looped over.
/// </summary>
public class ButtonMgr
{
    public List<Button> m_BtList;
    public List<Button> m_BtListToAdd = new List<Button>();
    public List<Button> m_BtListToRemove = new List<Button>();

    #region singleton
    private static ButtonMgr m_InstanceBtMgr = null;

    private ButtonMgr()
    {
        m_BtList = new List<Button>();
    }

    public static ButtonMgr getSingleton()
    {
        if (m_InstanceBtMgr == null)
        {
            m_InstanceBtMgr = new ButtonMgr();

            return m_InstanceBtMgr;
        }
        else
        {
            return m_InstanceBtMgr;
        }
    }

    #endregion

    #region manage button in the list

    /// <summary>
    /// Add a button in the buttonMgr List;
    /// </summary>
    /// <param name="_bt"></param>
    /// <returns></returns>
    public bool AddBouton(Button _bt)
    {
        if (_bt != null)
        {
            //if the bouton isn't in the list and is not in the removeList
            if (!BtIsPresent(_bt) || m_BtListToRemove.Contains(_bt))
            {
                m_BtListToAdd.Add(_bt);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Is the bt already created ?
    /// </summary>
    /// <param name="_bt"></param>
    /// <returns></returns>
    public bool BtIsPresent(Button _bt)
    {
        if (_bt != null)
        {
            // Presence is checked by name over both live and pending buttons, so two buttons with
            // the same name can't both be queued.
            return BtIsPresent(_bt.m_BtName);
        }
        return false;

    }

    /// <summary>
    /// Is the bt already created ?
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    public bool BtIsPresent(string _name)
    {
        for (int i = 0; i < m_BtList.Count; i++)
        {
            if (m_BtList[i].m_BtName == _name)
            {
                return true;
            }
        }
        for (int i = 0; i < m_BtListToAdd.Count; i++)
        {
            if (m_BtListToAdd[i].m_BtName == _name)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Remove button with name _name
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    public bool RemoveBt(string _name)
    {
        if (BtIsPresent(_name))
        {
            // With duplicate names, GetBt returns the first live match before any pending one. A
            // button still waiting to be added is taken off the add list.
            Button aBt = GetBt(_name);
            if (!m_BtListToAdd.Remove(aBt))
            {
                m_BtListToRemove.Add(aBt);
            }
            return true;
        }
        return false;

    }

    /// <summary>
    /// Remove the button _bt from the buttin list
    /// </summary>
    /// <param name="_bt"></param>
    /// <returns></returns>
    public bool RemoveBt(Button _bt)
    {
        // Only live buttons can be removed this way; one still waiting in the add list isn't
        // found.
        if(m_BtList.Contains(_bt))
        {
            m_BtListToRemove.Add(_bt);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Return the button _name.
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    public Button GetBt(string _name)
    {
        if (BtIsPresent(_name))
        {
            for (int i = 0; i < m_BtList.Count; i++)
            {
                if (m_BtList[i].m_BtName == _name)
                {
                    return m_BtList[i];
                }
            }
            for (int i = 0; i < m_BtListToAdd.Count; i++)
            {
                if (m_BtListToAdd[i].m_BtName == _name)
                {
                    return m_BtListToAdd[i];
                }
            }
        }
        return null;

    }

    #endregion

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public void Update()
    {
        //first we have to clear the buttons which remain
        for (int i = 0; i < m_BtListToRemove.Count; i++)
        {
            if (m_BtListToRemove[i] != null)
            {
                if (m_BtList.Contains(m_BtListToRemove[i]))
                {
                    // DestroyBt is called only for buttons still in the live list, so a duplicate
                    // entry in the remove list isn't destroyed twice.
                    m_BtListToRemove[i].DestroyBt();
                }
            }
            m_BtList.Remove(m_BtListToRemove[i]);
        }

        m_BtListToRemove.Clear();
        for (int i = 0; i < m_BtListToAdd.Count; i++)
        {
            m_BtList.Add(m_BtListToAdd[i]);
        }
        m_BtListToAdd.Clear();
        for (int i = 0; i < m_BtList.Count; i++)
        {
            if (m_BtList[i] != null)
            {
                if (m_BtList[i].m_Activated)
                {
                    m_BtList[i].Update();
                }
            }
        }
    }

    /// <summary>
    /// Add all button from the m_BtList to the remove list
    /// </summary>
    public void ClearAllBt()
    {
        for (int i = 0; i < m_BtList.Count; i++)
        {
            m_BtListToRemove.Add(m_BtList[i]);
        }
    }

    /// <summary>
    /// Call draw method to all the m_BtList in the member -> use in OnGui  
    /// </summary>
    public void BtMgrOnGUI()
    {
        for (int i = 0; i < m_BtList.Count; i++)
        {
            if (m_BtList[i] != null)
            {
                if (m_BtList[i].m_Activated && m_BtList[i].m_Visible && m_BtList[i].m_SelfDraw)
                {
                    m_BtList[i].Draw();

                }
            }
        }
    }

    /// <summary>
    /// Same flush as the first step of Update, without applying adds or updating buttons.
    /// </summary>
    public void ClearCache()
    {
        for (int i = 0; i < m_BtListToRemove.Count; i++)
        {
            if (m_BtList.Contains(m_BtListToRemove[i]))
            {
                m_BtListToRemove[i].DestroyBt();
            }
            m_BtList.Remove(m_BtListToRemove[i]);

        }
        m_BtListToRemove.Clear();
    }
}
