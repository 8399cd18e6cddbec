/*
 * Shows gacha results in the lobby scene as capsule models and plays the matching intro animation.
 * Initial picks the result list, either from its argument or from DataCenter, and spawns one
 * capsule per result. TriggerAnimation then fires a single-pull or ten-pull trigger chosen by list
 * size and m_LastGachaType, and ReleaseCapsule clears the spawned capsules. Animation events call
 * the sound and drag-tip methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLobbyGachaShowPanel : MonoBehaviour {
    [Header("Runtime Ref.")]
    public AudioManager m_AudioManager;
    public List<Packet.GashaponRes> lastGachaResultList;
    [Header("Runtime Param.")]
    public UIGacha.GachaTypeList m_LastGachaType;
    [Header("Editor Ref.")]
    public Animator m_PanelAnimator;
    public GameObject m_Banana;
    public GameObject[] m_BananaType;
    public Transform m_CapsuleTransform;
    public Transform[] m_MultiCapsuleTransformAry;
    public GameObject[] CapsulePrefabAry;

    private void Awake() {
        // The sound methods below use this reference cached once here.
        m_AudioManager = MonoSingleton<AudioManager>.Instance;
    }
    
    public void Initial(List<Packet.GashaponRes> _lastGachaResultList = null) {
        // A null argument, which is the default, falls back to DataCenter's last result list.
        // TriggerAnimation reads the stored list, so Initial must run before it.
        lastGachaResultList = _lastGachaResultList != null ? _lastGachaResultList : MonoSingleton<DataCenter>.Instance.lastGachaResultList;
        InitialCapsuleByRarity();
    }
    private void InitialCapsuleByRarity() {
        for (int i = 0; i < lastGachaResultList.Count; i++) {
            int _rarity = 0;
            // Integer division picks the result kind from the code's leading digit. For example,
            // 212345 / 100000 is 2, so a pet result takes its character's rarity, while any other
            // kind uses prefab 0.
            if (lastGachaResultList[i].gashapon_code / 100000 == 2) {
                _rarity = MonoSingleton<DataCenter>.Instance.GetCharacterParam(lastGachaResultList[i].gashapon_pet.pet_code).m_Rarity;
            }
            // The rarity indexes CapsulePrefabAry directly, so the array needs an entry for every
            // rarity that can occur.
            GameObject _capsule = Instantiate(CapsulePrefabAry[_rarity]);

            // With several results, capsule i goes to multi anchor i, so
            // m_MultiCapsuleTransformAry needs at least as many entries as there are results. A
            // single result uses m_CapsuleTransform. Zero position and unit scale seat each
            // capsule on its anchor.
            _capsule.transform.SetParent(lastGachaResultList.Count > 1 ? m_MultiCapsuleTransformAry[i] : m_CapsuleTransform);
            _capsule.transform.localPosition = Vector3.zero;
            _capsule.transform.localScale = Vector3.one;
        }
    }

    public void TriggerAnimation() {
        // Zero or one result uses the single-pull triggers. Gold shows banana type 0, every other
        // type shows type 1, and unknown types reuse the Event trigger.
        if (lastGachaResultList.Count <= 1) {
            switch (m_LastGachaType) {
                case UIGacha.GachaTypeList.Gold:
                    m_PanelAnimator.SetTrigger("In_Coin");
                    m_BananaType[0].SetActive(true);
                    m_BananaType[1].SetActive(false);
                    break;
                case UIGacha.GachaTypeList.Emerald:
                    m_PanelAnimator.SetTrigger("In_Diamond");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
                case UIGacha.GachaTypeList.Event:
                    m_PanelAnimator.SetTrigger("In_Event");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
                default:
                    m_PanelAnimator.SetTrigger("In_Event");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
            }
        } else if (lastGachaResultList.Count > 1) {
            // More than one result uses the X10 triggers, with the same banana choice per type.
            switch (m_LastGachaType) {
                case UIGacha.GachaTypeList.Gold:
                    m_PanelAnimator.SetTrigger("In_CoinX10");
                    m_BananaType[0].SetActive(true);
                    m_BananaType[1].SetActive(false);
                    break;
                case UIGacha.GachaTypeList.Emerald:
                    m_PanelAnimator.SetTrigger("In_DiamondX10");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
                case UIGacha.GachaTypeList.Event:
                    m_PanelAnimator.SetTrigger("In_EventX10");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
                default:
                    m_PanelAnimator.SetTrigger("In_EventX10");
                    m_BananaType[0].SetActive(false);
                    m_BananaType[1].SetActive(true);
                    break;
            }
        }
    }

    public void ReleaseCapsule() {
        // Unity defers Destroy until the end of the frame, so destroying children while
        // enumerating them does not disturb these loops.
        foreach (Transform _multiCapsuleTransform in m_MultiCapsuleTransformAry) {
            foreach (Transform _capsule in _multiCapsuleTransform) {
                Destroy(_capsule.gameObject);
            }
        }
        foreach (Transform _capsule in m_CapsuleTransform) {
            Destroy(_capsule.gameObject);
        }
    }


    /// <summary>
    /// Trigger from Animation Event.
    /// </summary>
    public void PlayFlowSE(FlowSEList _FLowSE) {
        m_AudioManager.PlayFlowSE(_FLowSE);
    }

    /// <summary>
    /// Forwards to the cached audio manager, like PlayFlowSE.
    /// </summary>
    public void PlayBattleSE(BattleSEList _BattleSE) {
        m_AudioManager.PlayBattleSE(_BattleSE);
    }

    /// <summary>
    /// Trigger from Animation Event.
    /// </summary>
    public void EnableDragTip() {
        // Sets the Msg bool on the gacha-show slide screen animator, and nothing here clears it.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaShow.SlideScreenAnimator.SetBool("Msg", true);
    }
}
