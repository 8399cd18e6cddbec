/*
 * Shows a window listing each stage of the assigned StageSetting with its money and diamond pass
 * rewards, and marks stages below m_PassStage as cleared. OpenWindow starts a coroutine that shows
 * a small loading overlay for half a second, builds the icons the first time, hides the overlay
 * and slides the window in by setting the animator's InOut flag. CloseWindow clears that flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIStagePrizeWindow : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Animator m_WindowAnimator;
    public Text m_TitleText;
    public Transform m_PrizeGrid;
    public GameObject m_PrizePrefab;

    [Header("Runtime Ref.")]
    [Space(10)] public StageSetting m_StageSetting;
    public int m_PassStage;

    private List<UIPrizeIcon> m_UIPrizeIconList = new List<UIPrizeIcon>();

    void Start ()
    {
        m_UIPrizeIconList.Clear();

        LanguageParser.GetCurrentFont(m_TitleText);
        m_TitleText.text = LanguageParser.GetText("StagePrizeTitle");
    }


    /// <summary>
    /// Ready once the current state on layer 0 has played past its end and no transition is
    /// running.
    /// </summary>
    public bool IsAnimatorStateReady()
    {
        if (m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && m_WindowAnimator.IsInTransition(0) == false)
        {
            return true;
        }
        return false;
    }

    public bool IsShowWindow()
    {
        if (m_WindowAnimator.GetBool("InOut") == true)
        {
            return true;
        }
        return false;
    }

    public void OpenWindow()
    {
        StartCoroutine(LoadStagePrize());
    }

    private IEnumerator LoadStagePrize()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        yield return new WaitForSeconds(0.5f);

        // Icons are built only once, and later openings reuse them, so assigning a different
        // m_StageSetting afterwards does not change the list.
        if (m_StageSetting && m_UIPrizeIconList.Count == 0)
        {
            for (int i = 0; i < m_StageSetting.StageList.Count; i++)
            {
                GameObject _Obj = Instantiate(m_PrizePrefab);
                UIPrizeIcon _PrizeIcon = _Obj.GetComponent<UIPrizeIcon>();
                if (m_StageSetting.StageList[i].PassBonus.Money > 0)
                {
                    _PrizeIcon.m_CoinObj.SetActive(true);
                    _PrizeIcon.m_CoinAmountText.text = "x " + m_StageSetting.StageList[i].PassBonus.Money.ToString();
                }
                if (m_StageSetting.StageList[i].PassBonus.Diamond > 0)
                {
                    _PrizeIcon.m_DiamondObj.SetActive(true);
                    _PrizeIcon.m_DiamondAmountText.text = "x " + m_StageSetting.StageList[i].PassBonus.Diamond.ToString();
                }
                // The label uses the two characters at offsets 3 and 4 of the stage name.
                _PrizeIcon.m_StageNoText.text = "Stage " + m_StageSetting.StageList[i].Name.Substring(3, 2);
                // Stage i+1 counts as cleared when it is below m_PassStage; for example,
                // m_PassStage 3 marks stages 1 and 2.
                if ((i+1) < m_PassStage)
                {
                    _PrizeIcon.m_ClearObj.SetActive(true);
                }

                _PrizeIcon.transform.SetParent(m_PrizeGrid);
                _PrizeIcon.transform.localScale = Vector3.one;
                m_UIPrizeIconList.Add(_PrizeIcon);
            }
        }

        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void CloseWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }
}
