/*
 * Enables this object's collider only while the age gate is open; a click on it resets the gate.
 */
using UnityEngine;

public class AgeGateLocker : MonoBehaviour
{
    public AgeGatePopUp m_AgeGate;
    
    void Update()
    {
        collider.enabled = m_AgeGate.IsOpened;
    }
    
    void OnMouseDown()
    {
        m_AgeGate.Reset();
    }
}
