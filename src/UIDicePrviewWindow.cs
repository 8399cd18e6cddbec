/*
 * Declares only inspector-set references for a dice preview popup: an animator, text and image
 * fields for the dice name, info, skill icon and two prices, three buttons, a model anchor, a
 * skill icon mapping and per-entry dice prefab arrays; it has no behaviour of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDicePrviewWindow : MonoBehaviour
{
    #region Editor Params

    #region Class
    [Serializable]
    public class CharacterDice
    {
        public GameObject[] m_DicePrefabAry;
    }
    #endregion Class

    [Header("Runtime Ref.")]
    public GameObject m_CurrentDiceModel;

    [Header("Editor Ref")]
    public Animator m_AnimatorComponent;

    [Space(10)]
    public Text m_DiceNameTextComponent;
    public Text m_DiceInfoTextComponent;
    public Image m_DiceSkillImageComponent;
    public Transform m_DicePosTransform;

    [Space(10)]
    public Text m_EnemeldPirceTextComponent;
    public Text m_GoldPirceTextComponent;

    [Space(10)]
    public Button m_CheckEnemeldPurchaseButton;
    public Button m_CheckGoldPurchaseButton;
    public Button m_CheckCloseButton;

    [Space(10)]
    public CharacterDice[] m_CharacterDiceAry;
    public SkillIconMapping m_SkillIconMap;
    #endregion
}
