/*
 * Sets up the lobby main panel. It places the current team's models on the boats and shows the
 * community lock unless the player's account is bound.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneLobbyMainPanel : MonoBehaviour {
    [Header("Editor Ref.")]
    public Animator m_PanelAnimator;
    [Space(10)]
    public Transform m_CamRotRoot;

    [Space(10)]
    public Animator m_StoryUIAnimator;
    public Animator m_TeamUIAnimator;
    public Animator m_VersusUIAnimator;
    public Animator m_MailUIAnimator;
    public Animator m_ShopUIAnimator;
    public Animator m_GachaUIAnimator;
    public Animator m_CommunityUIAnimator;
    public Animator m_OptionUIAnimator;
    public Animator m_RankUIAnimator;

    public Transform[] m_BoatTransform;

    [Space(10)]
    public GameObject communityLock;

    public void Initial() {
        InitialCharacterModel();
        InitialCommunityLock();
    }

    private void InitialCharacterModel() {
        Packet.team _NowTeam = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam;
        List<string> _sNameList = new List<string>();

        // The captain comes first and then each pet in list order, so boat 0 always holds the
        // captain.
        _sNameList.Add(IDConverter.GetStringID(_NowTeam.captain));
        foreach (Packet.UserPet _UserPet in _NowTeam.pet_list) {
            _sNameList.Add(IDConverter.GetStringID(_UserPet.pet_code));
        }
        // Only the first five names get models, one per boat. With three names, boats 3 and 4 stay
        // empty, and any names beyond five are skipped.
        for (int i = 0; i < 5; i++) {
            if (i < _sNameList.Count) {
                MonoSingleton<ModelManager>.Instance.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(_sNameList[i], m_BoatTransform[i], Vector3.one, Vector3.zero, false);
            }
        }
    }

    private void InitialCommunityLock() {
        // The lock object is active exactly when m_IsBind is false.
        communityLock.SetActive(!MonoSingleton<Player>.Instance.m_LocalData.m_IsBind);
    }

}
