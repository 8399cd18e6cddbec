using UnityEngine;

public class UIFilterWindow : MonoBehaviour
{

    public UnityEngine.UI.Toggle[] m_TypeToggleAry;
    [Header("Editor Ref.")]
    public UISelectMonsterWindow UISelectMonsterWindow;
    [Header("Runtime Ref.")]
    private bool m_isInStart;
    public enum SortTypeEnumList
    {
        ObtainDate,
        Rarity,
        HP,
        AtkPoint,
        SpdPoint,
    }

    // Use this for initialization
    void Start()
    {
        m_isInStart = false;
    }

    void OnEnable()
    {
        // The flag stops toggle callbacks fired by the reset below from triggering a re-sort;
        // it is cleared once the reset below is done.
        m_isInStart = true;

        for (int i = 0; i < m_TypeToggleAry.Length; i++)
        {
            m_TypeToggleAry[i].isOn = false;
        }

        int tSortType = (int)MonoSingleton<Player>.Instance.m_LocalData.m_SortType;

        // Out-of-range sort values fall back to the first toggle; the range matches the five enum
        // members.
        if (tSortType >= 0 && tSortType <= 4)
        {
            m_TypeToggleAry[tSortType].isOn = true;
        }
        else
        {
            m_TypeToggleAry[0].isOn = true;
        }

        m_isInStart = false;
    }

    public void SwitchSortType(int NumericSortType)
    {
        // Reselecting the current sort type does nothing.
        if (NumericSortType == (int)MonoSingleton<Player>.Instance.m_LocalData.m_SortType)
        {
            return;
        }

        if (!m_isInStart)
        {
            UISelectMonsterWindow.SwitchSortType((SortTypeEnumList)NumericSortType);
        }
    }

}
