/*
 * Shows one character icon: Start finds the child Image named "Image", and SetCharacterImage turns
 * a character ID into an icon path under Resources and loads that sprite into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacter : MonoBehaviour {

    UICharacterBox m_UICharacterBox;

    public Image m_CharacterImage;
    void Start()
    {
        // Takes the first object named "Image" found under this object.
        foreach (Image _Image in GetComponentsInChildren<Image>(true))
        {
            if (_Image.name == "Image")
            {
                m_CharacterImage = _Image;
                break;
            }
        }
        m_UICharacterBox = gameObject.GetComponentInParent<UICharacterBox>();
    }

    public string m_OriCharacterID;
    public string m_CharacterID;
    public int m_CharacterIndex;
    /// <summary>
    /// Keeps the passed ID untouched in m_OriCharacterID and rewrites only m_CharacterID into the
    /// icon name. IDs containing any of the five listed codes skip the rewrite and load under their
    /// full ID.
    /// </summary>
    public void SetCharacterImage(string _CharacterID, int _CharacterIndex)
    {
        m_OriCharacterID = _CharacterID;
        m_CharacterID = _CharacterID;
        m_CharacterIndex = _CharacterIndex;
        if (m_CharacterID.Contains("H0003") || m_CharacterID.Contains("H0006") || m_CharacterID.Contains("H0007") || m_CharacterID.Contains("M0034") || m_CharacterID.Contains("M0035"))//未解鎖
        {
        }
        else
        {
            // Swaps a 1001, 1002 or 1003 code for a suffix by cutting the four characters after
            // the first five. For example, "M00011001" becomes "M0001_S1". An ID shorter than nine
            // characters makes Remove throw.
            if (m_CharacterID.Contains("1001"))
            {
                m_CharacterID = m_CharacterID.Remove(5, 4);
                m_CharacterID += "_S1";
            }
            if (m_CharacterID.Contains("1002"))
            {
                m_CharacterID = m_CharacterID.Remove(5, 4);
                m_CharacterID += "_S2";
            }
            if (m_CharacterID.Contains("1003"))
            {
                m_CharacterID = m_CharacterID.Remove(5, 4);
                m_CharacterID += "_S3";
            }
        }

        // When Resources.Load finds no sprite at this path it returns null, which leaves the Image
        // with no sprite.
        m_CharacterImage.sprite = Resources.Load<Sprite>("UI/Character/Icon/Monster/Icon_" + m_CharacterID);
    }

    public void ClickCharacterButton()
    {
    }

    public void PlaySE(int _SEIndex)
    {
        // Subtracts one from the index, so a UI event passing 1 plays flow sound 0.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(_SEIndex - 1);
    }
}
