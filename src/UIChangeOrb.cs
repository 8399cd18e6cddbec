/*
 * Holds the last orb type passed to ChangeOrb for later reading.
 */
using UnityEngine;

public class UIChangeOrb : MonoBehaviour {

    public int m_SelectOrbType = 0;
  
    public void ChangeOrb(int _OrbType)
    {
        m_SelectOrbType = _OrbType;
    }
}
