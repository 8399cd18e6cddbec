/*
 * Holds editor-assigned UIStageButton and Transform arrays and has no logic of its own.
 */
using UnityEngine;

public class UIWorldRoot : MonoBehaviour
{
    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref")]

    public UIStageButton[] m_StageButtonAry;

    public Transform[] m_StageBtnPosMarkerAry;

}
