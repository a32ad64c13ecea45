//****************************************************************************
// The profile screen: the player of each slot. Its scene (ScProfile3) is not
// in this build, so m_Inst stays null.
//****************************************************************************
public class ScMenuProfile2 : ScBase
{
	public static ScMenuProfile2 m_Inst = null;

	public PlPlayerAvatar[] m_AAvatarSlot = new PlPlayerAvatar[PrefMgr.GetMaxAllowedProfiles()];
}
