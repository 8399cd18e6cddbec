/*
 * Shows one stage on the map. Awake caches the player and lobby stage and labels the button from
 * part of m_StageID. SelectStage asks the lobby stage to open that stage's details by its numeric
 * ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStageButton : MonoBehaviour
{
    [Header("Runtime Ref")]
    public Player m_player;
    public LobbyStage m_LobbyStage;
    public Packet.MapStage m_PlayerStageData;

    [Header("Runtime Param.")]
    public bool m_IsFocused = false;

    [Header("Editor Ref")]
    public RectTransform m_RectTransform;
    public Button m_ButtonComponent;
    public RectTransform m_PlayerIconGridTransform;
    public GameObject[] m_StarObject;
    public Text m_StageIDTextComponent;
    public Animator m_FocusAnimatorComponent;

    [Header("Editor Param")]
    public string m_StageID;

    private void Awake()
    {
        m_player = MonoSingleton<Player>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        // Characters 2 and 3 of the ID are parsed as a number, which drops a leading zero; for
        // example, "AB05" shows "5". An ID shorter than four characters or without digits there
        // throws.
        m_StageIDTextComponent.text = int.Parse(m_StageID.Substring(2, 2)).ToString();
    }

    private void OnEnable()
    {
        // EnableFocus and DisableFocus only set the flag. The animator picks it up the next time
        // the object is enabled.
        m_FocusAnimatorComponent.SetBool("InOut", m_IsFocused);
    }

    public void EnableFocus()
    {
        m_IsFocused = true;
    }

    public void DisableFocus()
    {
        m_IsFocused = false;
    }

    public void SelectStage()
    {
        m_LobbyStage.ChangePhaseToStageDetailFromBrowseMap(IDConverter.GetNumericID(m_StageID));
    }
}
