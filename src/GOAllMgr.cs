/*
 * Keeps one manager GameObject alive across scene loads. Create instantiates the prefab, or else
 * the first instance to Start adopts itself, and m_IsCreated stops either path from running twice.
 */
using UnityEngine;

public class GOAllMgr : MonoBehaviour
{
	public static GameObject m_Inst;
	
	public static bool m_IsCreated = false;
	
	public static void Create()
	{
		if (m_IsCreated == false)
		{
			m_IsCreated = true;
			m_Inst = (GameObject) Instantiate(Resources.Load("Prefab/GOAllMgrPref"));
			DontDestroyOnLoad(m_Inst);
		}
	}
	
	// Use this for initialization
	public void Start()
	{
		if (m_IsCreated == false)
		{
			m_IsCreated = true;
			m_Inst = gameObject;
			DontDestroyOnLoad(m_Inst);
		}
	}
}
