/*
 * Shows the names of the items held in the slots under m_Slots as one dash-separated line, rebuilt
 * whenever a slot reports a drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text;
using System.Linq;

public class UIDragCharacter : MonoBehaviour, IHasChanged
{
    [SerializeField]
    private Transform m_Slots;
    [SerializeField]
    private Text m_CharacterText;

    void Start()
    {
        HasChanged();
    }

    public void HasChanged()
    {
        System.Text.StringBuilder _tmpStringBuilder = new System.Text.StringBuilder();
        _tmpStringBuilder.Append(" - ");
        // Slots holding A, nothing and B give " - A - B - ". Each child of m_Slots must carry a
        // UIDragSlot.
        foreach (Transform _tmpSlot in m_Slots)
        {
            GameObject _Item = _tmpSlot.GetComponent<UIDragSlot>().m_Item;
            if (_Item)
            {
                _tmpStringBuilder.Append(_Item.name);
                _tmpStringBuilder.Append(" - ");
            }
            m_CharacterText.text = _tmpStringBuilder.ToString();
        }

    }
}
