/*
 * Backs the stage detail screen: Awake caches the lobby stage from StageManager, and the three
 * navigation methods each hand a phase change to it. OnDisable resets the panel for its next
 * showing by hiding every star object and destroying every tracked bonus object.
 */
using System.Collections.Generic;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIStageDetailPanel : MonoBehaviour
{
    private LobbyStage m_LobbyStage;

    public GameObject[] m_StarObjAry = new GameObject[3];
    public GameObject m_BonusGrid;
    public Text m_StageMapText;
    public Text m_ChapterText;
    public Text m_ChapterNoText;

    [Header("Runtime Ref.")]
    public List<UserReward> userRewardDataList = new List<UserReward>();

    private StageSetting m_StageSetting;
    private List<GameObject> m_BonusList = new List<GameObject>();
    private string m_StageID;

    void Awake()
    {
        m_LobbyStage = StageManager.Instance.m_LobbyStage;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Star objects are only deactivated and kept, whereas bonus objects are destroyed and the
        // list cleared so it never holds references to destroyed objects.
        for (int n = 0; n < m_StarObjAry.Length; n++)
        {
            m_StarObjAry[n].SetActive(false);
        }

        for (int n = 0; n < m_BonusList.Count; n++)
        {
            Destroy(m_BonusList[n].gameObject);
        }

        m_BonusList.Clear();
    }

    public void BackToSelectStage()
    {
        m_LobbyStage.ChangePhaseToBrowseMapFromStageDetail();
    }

    public void GoToSelectTeamStory()
    {
        m_LobbyStage.ChangePhaseToSelectTeamStoryFromStageDetail();
    }

    public void GoToMainMenu()
    {
        m_LobbyStage.ChangePhaseToMainMenuFromStageDetail();
    }

    public void SetStarAmount()
    {

    }
}
