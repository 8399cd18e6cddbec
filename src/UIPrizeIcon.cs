/*
 * Holds inspector-assigned references for a prize icon's clear marker, coin and diamond objects
 * and their texts, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPrizeIcon : MonoBehaviour
{
    #region========== UIPrizeIcon.SerializeField ==========
    #region Editor Ref.
    [Header("Editor Ref.")]
    public GameObject m_ClearObj;
    public GameObject m_CoinObj;
    public GameObject m_DiamondObj;
    public Text m_CoinAmountText;
    public Text m_DiamondAmountText;
    public Text m_StageNoText;
    #endregion
    #endregion
}
