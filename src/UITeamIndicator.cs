/*
 * Shows a row of editor-assigned toggles as an indicator: Initial shows the first _Count toggles
 * and turns one on, SetOn keeps exactly one on, and Reset hides and clears them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamIndicator : MonoBehaviour {
    [Header("Editor Ref")]
    public Toggle[] m_ToggleAry;

    public void Initial(int _Count, int _Current)
    {
        for(int i=0; i<m_ToggleAry.Length; i++)
        {
            if(i < _Count)
            {
                m_ToggleAry[i].gameObject.SetActive(true);
            }
            else
            {
                m_ToggleAry[i].gameObject.SetActive(false);
            }
        }

        // _Current must be a valid index into m_ToggleAry; other toggles are not switched off
        // here.
        m_ToggleAry[_Current].isOn = true;
    }

    public void SetOn(int _ToggleIndex)
    {
        // An index outside the array leaves every toggle off.
        for (int i = 0; i < m_ToggleAry.Length; i++)
        {
            if(i == _ToggleIndex)
            {
                m_ToggleAry[i].isOn = true;
            }
            else
            {
                m_ToggleAry[i].isOn = false;
            }
        }
    }

    public void Reset()
    {
        for (int i = 0; i < m_ToggleAry.Length; i++)
        {
            m_ToggleAry[i].gameObject.SetActive(false);
            m_ToggleAry[i].isOn = false;
        }
    }
}
