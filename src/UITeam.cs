/*
 * Fills one team bar in the selection carousel with a hero portrait, four pet portraits, and orb
 * and dice icons. Initial loads each portrait synchronously through ResourceManager and passes it
 * to a per-slot finish action that sets the sprite, hides that slot's loading icon and decrements
 * m_LoadingCount. The orb and dice sprites come from the owning panel's m_ItemSpriteDic, so the
 * panel must fill that cache and set m_UISelectTeamPanel and m_PresentTeam before calling Initial.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeam : MonoBehaviour
{
    [Header("Editor Ref")]
    public Image[] m_CharacterImageComponentAry;
    public Image m_OrbImageComponent;
    public Image m_DiceImageComponent;
    public GameObject[] m_CharacterLoadingObjAry;
    public GameObject m_OrbLoadingObj;
    public GameObject m_DiceLoadingObj;

    [Header("Runtime Ref")]
    public UISelectTeamPanel m_UISelectTeamPanel;
    public Packet.team m_PresentTeam;

    // 尚未讀取完成的數量
    private int m_LoadingCount;

    /// <summary>
    /// Expects m_PresentTeam.pet_list to hold at least four pets and both arrays to have at least
    /// five slots; slot 0 is the hero and slots 1 to 4 are the pets.
    /// </summary>
    public void Initial()
    {
        m_LoadingCount = 0;

        // 顯示讀取中圖示
        for (int i = 0; i < m_CharacterLoadingObjAry.Length; i++)
        {
            if (m_CharacterLoadingObjAry[i])
            {
                m_CharacterLoadingObjAry[i].SetActive(true);
            }
        }

        // 讀取角色圖片
        m_LoadingCount = 5;
        UnityEngine.Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(m_PresentTeam.captain));
        LoadHeroImageFinishAction(_Obj);

        _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[0].pet_code));
        LoadMonsterOneImageFinishAction(_Obj);
        _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[1].pet_code));
        LoadMonsterTwoImageFinishAction(_Obj);
        _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[2].pet_code));
        LoadMonsterThreeImageFinishAction(_Obj);
        _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[3].pet_code));
        LoadMonsterFourImageFinishAction(_Obj);

        // 無骰子檢查
        string _DiceIDString = IDConverter.GetStringID(m_PresentTeam.dice_code).Substring(1, 2);
        if (_DiceIDString != "00")
        {
            // 持有數檢查
            int _Amount = 0;
            if(MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == m_PresentTeam.dice_code) != null)
            {
                _Amount = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == m_PresentTeam.dice_code).item_amount;
            }
            // A dice the player holds none of, or has no entry for, is replaced on this team with
            // dice code 300001.
            if (_Amount == 0)
            {
                m_PresentTeam.dice_code = 300001;
            }
        }

        // These lookups throw if the panel's cache has no sprite for the code.
        m_OrbImageComponent.sprite = m_UISelectTeamPanel.m_ItemSpriteDic[m_PresentTeam.bead_code];
        m_DiceImageComponent.sprite = m_UISelectTeamPanel.m_ItemSpriteDic[m_PresentTeam.dice_code];

        // Forced back to zero at the end, so the bar reads as loaded once Initial returns.
        m_LoadingCount = 0;
    }

    /// <summary>
    /// The null checks let a missing asset or an unassigned image keep the old sprite, while the
    /// loading icon is still hidden and the slot still counted as done.
    /// </summary>
    private void LoadHeroImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_CharacterImageComponentAry[0])
        {
            m_CharacterImageComponentAry[0].sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_CharacterLoadingObjAry[0])
        {
            m_CharacterLoadingObjAry[0].SetActive(false);
        }
        m_LoadingCount--;
    }

    private void LoadMonsterOneImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_CharacterImageComponentAry[1])
        {
            m_CharacterImageComponentAry[1].sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_CharacterLoadingObjAry[1])
        {
            m_CharacterLoadingObjAry[1].SetActive(false);
        }
        m_LoadingCount--;
    }

    private void LoadMonsterTwoImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_CharacterImageComponentAry[2])
        {
            m_CharacterImageComponentAry[2].sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_CharacterLoadingObjAry[2])
        {
            m_CharacterLoadingObjAry[2].SetActive(false);
        }
        m_LoadingCount--;
    }

    private void LoadMonsterThreeImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_CharacterImageComponentAry[3])
        {
            m_CharacterImageComponentAry[3].sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_CharacterLoadingObjAry[3])
        {
            m_CharacterLoadingObjAry[3].SetActive(false);
        }
        m_LoadingCount--;
    }

    private void LoadMonsterFourImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_CharacterImageComponentAry[4])
        {
            m_CharacterImageComponentAry[4].sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_CharacterLoadingObjAry[4])
        {
            m_CharacterLoadingObjAry[4].SetActive(false);
        }
        m_LoadingCount--;
    }

    /// <summary>
    /// The orb and dice actions follow the same pattern but leave m_LoadingCount unchanged.
    /// </summary>
    private void LoadOrbImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_OrbImageComponent)
        {
            m_OrbImageComponent.sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_OrbLoadingObj)
        {
            m_OrbLoadingObj.SetActive(false);
        }
    }

    private void LoadDiceImageFinishAction(UnityEngine.Object _Obj)
    {
        if (_Obj && m_DiceImageComponent)
        {
            m_DiceImageComponent.sprite = (_Obj as GameObject).GetComponent<Image>().sprite;
        }
        if (m_DiceLoadingObj)
        {
            m_DiceLoadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// Forwards to the panel, which opens the item window in dice mode; ShowChangeOrbWindow does
    /// the same for orbs.
    /// </summary>
    public void ShowChangeDiceWindow()
    {
        m_UISelectTeamPanel.ChangeDice();
    }

    public void ShowChangeOrbWindow()
    {
        m_UISelectTeamPanel.ChangeOrb();
    }

    // UITeam裡播放SE的方法
    public void PlaySE(int _SEIndex)
    {
        // The index passed in is one higher than the AudioManager's, so 25 plays flow sound effect
        // 24.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(_SEIndex - 1);
    }

    public bool IsLoadingComplete()
    {
        if (m_LoadingCount == 0)
        {
            return true;
        }
        return false;
    }
}
