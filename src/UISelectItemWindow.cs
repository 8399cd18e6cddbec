/*
 * A popup grid for picking the current team's dice, item or orb from the player's owned items.
 * Initial builds or reuses cells for the owned items, sorted by code, and files each cell into a
 * dice, item or orb list. A Show method hides every cell, reactivates and refreshes one category,
 * and plays the open animation. HideWindow plays the close animation and resets all listed cells.
 * Cells hold links to a team panel and call HideWindow through it after a selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UISelectItemWindow : MonoBehaviour
{
    #region Editor Params
    [Header("Editor Ref")]
    public Animator m_WindowAnimator;
    public RectTransform m_ItemGridTransform;
    public UISelectItemWindowItem m_ItemPrefab;
    public UISelectTeamPanel m_UISelectTeamPanel;
    public UITeamEditPanel m_UITeamEditPanel;
    public Button m_CloseButtonComponent;
    #endregion

    #region Runtime Params
    [Header("Runtime Ref")]
    public Player m_Player;
    /// <summary>
    /// Each category list holds the grid cells of that category; Initial refills the lists and
    /// ReleaseAllItemButton clears them.
    /// </summary>
    private List<UISelectItemWindowItem> m_UIItemWindowList = new List<UISelectItemWindowItem>();
    private List<UISelectItemWindowItem> m_UIOrbWindowList = new List<UISelectItemWindowItem>();
    private List<UISelectItemWindowItem> m_UIDiceWindowList = new List<UISelectItemWindowItem>();
    #endregion Runtime Params
    #region Runtime Method
    private void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
    }

    //----------------------------------------------------------------------------------
    public void Initial()
    {
        // Initial can run before Awake on an object that has not yet been activated, so the player
        // is fetched here too.
        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }

        // A child count that differs from the owned item count means the cells are out of date, so
        // all of them are destroyed and rebuilt below. With equal counts, each cell is reused.
        if (m_ItemGridTransform.childCount != m_Player.m_RemoteData.user_item.Count)
        {
            ReleaseAllItemButton();
        }
        else
        {
            List <Packet.UserItem> userItem = new List<Packet.UserItem>();

            // Sorting by item_code gives the same order on every call, so child i is refilled with
            // the i-th item.
            userItem = m_Player.m_RemoteData.user_item.OrderBy(x => x.item_code).ToList();

            int i = 0;

            m_UIDiceWindowList.Clear();
            m_UIItemWindowList.Clear();
            m_UIOrbWindowList.Clear();
            foreach (var data in userItem)
            {
                Transform trsChild = m_ItemGridTransform.GetChild(i);
                UISelectItemWindowItem window = trsChild.gameObject.GetComponent<UISelectItemWindowItem>();
                // Reused cells keep their panel links; only their data, icon, count and button
                // state are redone.
                window.m_UserItemData = data;
                window.Initial();

                // The category is the code divided by 100000: code 300001 gives 3. A code in no
                // category keeps its cell but joins no list, so no Show method reactivates it.
                if (data.item_code / 100000 == (int)UserItemType.Dice)
                {
                    m_UIDiceWindowList.Add(window);
                }
                if (data.item_code / 100000 == (int)UserItemType.Item)
                {
                    m_UIItemWindowList.Add(window);
                }
                if (data.item_code / 100000 == (int)UserItemType.Orb)
                {
                    m_UIOrbWindowList.Add(window);
                }
                ++i;
            }
        }
        // Reached on a first call or right after a release, because DetachChildren empties the
        // grid at once even though Destroy is deferred. Without a prefab, no cells are built.
        if (m_ItemGridTransform.transform.childCount == 0 && m_ItemPrefab != null)
        {
            List<Packet.UserItem> userItem = new List<Packet.UserItem>();

            userItem = m_Player.m_RemoteData.user_item.OrderBy(x => x.item_code).ToList();

            foreach (var data in userItem)
            {
                // Items of other categories get no cell here, which leaves fewer children than
                // items, so the next Initial rebuilds the grid.
                if (data.item_code / 100000 == (int)UserItemType.Dice)
                {
                    UISelectItemWindowItem window = Instantiate(m_ItemPrefab);
                    window.m_UserItemData = data;
                    // SetParent keeps the world position, so local position and scale are reset to
                    // place the cell at the grid's origin at unit size.
                    window.transform.SetParent(m_ItemGridTransform);
                    window.transform.localPosition = Vector3.zero;
                    window.transform.localScale = Vector3.one;
                    // Panel links must be set before Initial, which reads the sprite dictionary of
                    // the linked panel.
                    if (m_UISelectTeamPanel)
                    {
                        window.m_UISelectTeamPanel = m_UISelectTeamPanel;
                    }
                    if (m_UITeamEditPanel)
                    {
                        window.m_UITeamEditPanel = m_UITeamEditPanel;
                    }
                    window.Initial();
                    m_UIDiceWindowList.Add(window);
                }
                if (data.item_code / 100000 == (int)UserItemType.Item)
                {
                    UISelectItemWindowItem window = Instantiate(m_ItemPrefab);
                    window.m_UserItemData = data;
                    window.transform.SetParent(m_ItemGridTransform);
                    window.transform.localPosition = Vector3.zero;
                    window.transform.localScale = Vector3.one;
                    if (m_UISelectTeamPanel)
                    {
                        window.m_UISelectTeamPanel = m_UISelectTeamPanel;
                    }
                    if (m_UITeamEditPanel)
                    {
                        window.m_UITeamEditPanel = m_UITeamEditPanel;
                    }
                    window.Initial();
                    m_UIItemWindowList.Add(window);
                }
                if (data.item_code / 100000 == (int)UserItemType.Orb)
                {
                    UISelectItemWindowItem window = Instantiate(m_ItemPrefab);
                    window.m_UserItemData = data;
                    window.transform.SetParent(m_ItemGridTransform);
                    window.transform.localPosition = Vector3.zero;
                    window.transform.localScale = Vector3.one;
                    if (m_UISelectTeamPanel)
                    {
                        window.m_UISelectTeamPanel = m_UISelectTeamPanel;
                    }
                    if (m_UITeamEditPanel)
                    {
                        window.m_UITeamEditPanel = m_UITeamEditPanel;
                    }
                    window.Initial();
                    m_UIOrbWindowList.Add(window);
                }
            }
        }
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    private void RefreshOrbWindow()
    {
        for (int i = 0; i < m_UIOrbWindowList.Count; i++)
        {
            // Orb cells stay visible; only the orb equipped on the current team is disabled.
            m_UIOrbWindowList[i].transform.gameObject.SetActive(true);
            m_UIOrbWindowList[i].RefreshOrbButtonState();
        }
    }
    //----------------------------------------------------------------------------------
    private void RefreshDiceWindow()
    {
        for (int i = 0; i < m_UIDiceWindowList.Count; i++)
        {
            // Dice cells are switched on, and RefreshDiceButtonState may switch them off again if
            // they match neither '00' nor the current captain.
            m_UIDiceWindowList[i].transform.gameObject.SetActive(true);
            m_UIDiceWindowList[i].RefreshDiceButtonState();
        }
    }
    //----------------------------------------------------------------------------------
    private void RefreshItemWindow()
    {
        for (int i = 0; i < m_UIItemWindowList.Count; i++)
        {
            // Cells of the equipped item, or with an amount of 0, can no longer be pressed.
            m_UIItemWindowList[i].transform.gameObject.SetActive(true);
            m_UIItemWindowList[i].RefreshButtonState();
        }
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    public bool IsShowWindow()
    {
        // Reports the requested open state, not whether the animation has finished.
        if (m_WindowAnimator.GetBool("InOut"))
        {
            return true;
        }

        return false;
    }
    //----------------------------------------------------------------------------------
    public bool IsAnimatorStateReady()
    {
        // Ready once the current state has played through (normalizedTime above 1) and no
        // transition is running.
        if (m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
            m_WindowAnimator.IsInTransition(0) == false)
        {
            return true;
        }

        return false;
    }
    //----------------------------------------------------------------------------------

    //----------------------------------------------------------------------------------
    public void ShowOrbWindow()
    {
        // X is reset to 0 so the grid opens scrolled back to its start; y is kept.
        m_ItemGridTransform.anchoredPosition = new Vector2(0.0f, m_ItemGridTransform.anchoredPosition.y);
        // All cells are hidden first so that only the chosen category becomes visible.
        AllButtonOff();
        RefreshOrbWindow();
        m_WindowAnimator.SetBool("InOut", true);
    }
    //----------------------------------------------------------------------------------
    public void ShowDiceWindow()
    {
        m_ItemGridTransform.anchoredPosition = new Vector2(0.0f, m_ItemGridTransform.anchoredPosition.y);
        AllButtonOff();
        RefreshDiceWindow();
        m_WindowAnimator.SetBool("InOut", true);
    }
    //----------------------------------------------------------------------------------
    public void ShowItemWindow()
    {
        m_ItemGridTransform.anchoredPosition = new Vector2(0.0f, m_ItemGridTransform.anchoredPosition.y);
        AllButtonOff();
        RefreshItemWindow();
        m_WindowAnimator.SetBool("InOut", true);
    }
    //----------------------------------------------------------------------------------
    public void HideWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);

        // Every listed cell can be pressed again and gets an empty label; the next Show reapplies
        // the category rule.
        for (int i = 0; i < m_UIOrbWindowList.Count; i++)
        {
            m_UIOrbWindowList[i].ResetButtonState();
        }
        for (int i = 0; i < m_UIDiceWindowList.Count; i++)
        {
            m_UIDiceWindowList[i].ResetButtonState();
        }
        for (int i = 0; i < m_UIItemWindowList.Count; i++)
        {
            m_UIItemWindowList[i].ResetButtonState();
        }
    }
    //----------------------------------------------------------------------------------
    private void AllButtonOff()
    {
        for (int i = 0; i < m_ItemGridTransform.childCount; ++i)
        {
            Transform trsChild = m_ItemGridTransform.GetChild(i);
            trsChild.gameObject.SetActive(false);
        }
    }
    //----------------------------------------------------------------------------------
    public void ReleaseAllItemButton()
    {
        // Destroy only takes effect at the end of the frame. DetachChildren makes childCount 0 at
        // once, which Initial relies on to rebuild.
        foreach (Transform child in m_ItemGridTransform)
        {
            Destroy(child.gameObject);
        }
        m_ItemGridTransform.DetachChildren();

        // Clearing the lists keeps later refresh and reset calls away from destroyed cells.
        m_UIItemWindowList.Clear();
        m_UIOrbWindowList.Clear();
        m_UIDiceWindowList.Clear();
    }
    //----------------------------------------------------------------------------------
    #endregion Runtime Method
}
