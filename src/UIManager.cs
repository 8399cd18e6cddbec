/*
 * Manages the game's UI scenes. Awake takes the Player singleton, builds a LanguageParser and
 * loads the FontCollection resource. Start then chooses the language and font, switches the parser
 * to that language and asks ResourceManager to load the UILoading scene. LoadUI and LoadLevelAndUI
 * run coroutines that first release the lobby, battle or farm UI, load the requested scene, and
 * only then set m_IsLoadComplete and call the caller's callback, so IsUILoadComplete reads false
 * in between. The small connection overlay calls go through m_UILoading, which stays null until
 * the loading scene's UILoading object has been found and parented here.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIManager : MonoSingleton<UIManager> {
	/// <summary>
	/// Each member except None names a scene, because LoadUICoroutine appends .unity to the value's
	/// ToString(), so renaming a member changes which scene file is requested.
	/// </summary>
	public enum UIList
	{
		None,
		UILobby,
		UIBattle,
		UILoading,
		UIFarm,
		UICapsule,
		UIFriends,
		UITeamEdit,
		UISingleAndVersus,
		UIRank,
	};

	[HeaderAttribute("Runtime Ref.")]
	public FontCollection fontCollection;
	public PageCollection pageCollection;
	/// <summary>
	/// Taken from the Player singleton in Awake, and SetLanguage reads the last selected language
	/// from its local data.
	/// </summary>
	Player m_Player;
	public UILobby m_UILobby;
	public UIBattle m_UIBattle;
	public UIFarm m_UIFarm;
	public UILoading m_UILoading;
	/// <summary>
	/// Starts true and goes false as soon as LoadUI begins. It is set back to true only after a
	/// scene other than UILoading finishes loading, and IsUILoadComplete returns it.
	/// </summary>
	bool m_IsLoadComplete = true;
	public LanguageParser m_LanguageParser;
	public Font m_CurrentLangFont;
	public SystemLanguage m_CurrentLanguage = SystemLanguage.English;
	public UIList m_CurrentUI;
	/// <summary>
	/// Handlers receive the current m_UIBattle when SetLoadUIBattleEvent fires. The public accessor
	/// below adds and removes them under a lock on this manager, and OnDestroy drops them all.
	/// </summary>
	event System.Action<UIBattle> onLoadUIBattle;
	public event System.Action<UIBattle> m_EventLoadUIBattle {
		add {
			lock (this) {
				onLoadUIBattle += value;
			}
		}
		remove {
			lock (this) {
				onLoadUIBattle -= value;
			}
		}
	}
	/// <summary>
	/// Becomes true once LoadUILoadingFinish or LoadUILoadingCoroutine has stored the UILoading
	/// component.
	/// </summary>
	public bool isUILoadingRdy {
		get { return m_UILoading != null; }
	}
	
	// =======================
	protected UIManager()
	{
	}

	void Awake()
	{
        // When a GameObject named CheckMode exists, the manager deactivates itself and skips
        // setup, so Start does not run and fontCollection and m_LanguageParser stay unset.
        if (GameObject.Find("CheckMode"))
        {
            this.gameObject.SetActive(false);
            return;
        }

		m_Player = MonoSingleton<Player>.Instance;
		m_LanguageParser = new LanguageParser();
		// The parser gets its back reference to this manager before Start calls SwitchLanguage on
		// it.
		m_LanguageParser.m_UImanager = this;
		fontCollection = Resources.Load<FontCollection>("Prefab/UI/FontCollection");
	}

	// Use this for initialization
	void Start () {
		// Order matters here: SetLanguage must fix m_CurrentLanguage and the font before the
		// parser switches, and the loading screen is requested last.
		SetLanguage();
		m_LanguageParser.SwitchLanguage();
		LoadUILoading();
	}
	
	void OnDestroy()
	{
		onLoadUIBattle = null;
	}

    /// <summary>
    /// A saved choice other than Unknown wins. Otherwise the device language is used if
    /// ResourceManager can load LanguageData/&lt;lang&gt;/System/&lt;lang&gt;.xml as a TextAsset.
    /// If it cannot, Chinese or ChineseTraditional map to ChineseTraditional and every other
    /// language maps to English. For example, a first run on a French device with no French file
    /// ends on English.
    /// </summary>
    public void SetLanguage()
    {
        if (m_Player.m_LocalData.m_LastSelectLanguage == SystemLanguage.Unknown)
        {
            // 假設沒有任何語系檔, 就預設切換為英文
            if (MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + Application.systemLanguage.ToString() + "/System/" + Application.systemLanguage.ToString() + ".xml") as TextAsset == null)
            {
                if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    m_CurrentLanguage = SystemLanguage.ChineseTraditional;
                }
                else
                {
                    m_CurrentLanguage = SystemLanguage.English;
                }
            }
            else
            {
                m_CurrentLanguage = Application.systemLanguage;
            }
        }
        else
        {
            m_CurrentLanguage = m_Player.m_LocalData.m_LastSelectLanguage;
        }

        // The font comes from the first fontRefAry entry whose m_Lang matches. With no match,
        // entry 0 is used, so the collection needs at least one entry.
        if (fontCollection.fontRefAry.Find(x => x.m_Lang == m_CurrentLanguage) != null)
        {
            m_CurrentLangFont = fontCollection.fontRefAry.Find(x => x.m_Lang == m_CurrentLanguage).font;
        }
        else
        {
            m_CurrentLangFont = fontCollection.fontRefAry[0].font;
        }
    }

	public void SwitchLanguage()
	{
		// Returns without doing anything when Awake exited early and the parser was never built.
		if (m_LanguageParser == null)
        {
            return;
        }

		m_LanguageParser.SwitchLanguage();
	}

	public void LoadUILoading()
	{
		// The coroutine is started by its name string, so renaming LoadUILoadingFinish breaks this
		// call without a compile error.
		MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("UILoading.unity", true, ()=> { StartCoroutine("LoadUILoadingFinish"); });
	}

	/// <summary>
	/// Polls every 0.1 seconds until an object named UILoading appears, then parents it under this
	/// manager and caches its UILoading component.
	/// </summary>
	IEnumerator LoadUILoadingFinish()
	{
		GameObject TmpObj = null;
		while (TmpObj == null)
		{
			TmpObj = GameObject.Find("UILoading");
			yield return new WaitForSeconds(0.1f);
		}

		TmpObj.transform.SetParent(this.transform);
		m_UILoading = TmpObj.GetComponent<UILoading>();
	}

    /// <summary>
    /// Waits frame by frame for the load callback, then looks for UILoading once and ends quietly
    /// when it is absent.
    /// </summary>
    IEnumerator LoadUILoadingCoroutine()
    {
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("UILoading.unity", true, () =>
        {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

        GameObject TmpObj = GameObject.Find("UILoading");
        if (TmpObj == null)
        {
            yield break;
        }

        TmpObj.transform.SetParent(this.transform);
        m_UILoading = TmpObj.GetComponent<UILoading>();
    }

	public void LoadUI(UIList _LoadUITgt, System.Action finishEvent = null)
	{
		// Loading is marked incomplete before the coroutine starts, so callers polling
		// IsUILoadComplete see false at once.
		m_IsLoadComplete = false;
		StartCoroutine(LoadUICoroutine(_LoadUITgt, finishEvent));
	}

	IEnumerator LoadUICoroutine(UIList _LoadUITgt, System.Action finishEvent = null)
	{
		// The previous lobby, battle and farm UI are torn down before the new scene is requested.
		Release();
        bool waiting = true;

        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(_LoadUITgt.ToString() + ".unity", true, () =>
        {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

		// Loading UILoading through here neither sets the flag back to true nor calls finishEvent.
		// Every other target does both once the scene is in.
		if (_LoadUITgt != UIList.UILoading)
        {
            m_IsLoadComplete = true;
            if (finishEvent != null)
            {
                finishEvent();
            }
        }

        // Updated only after the load finishes, and Release later uses it to name the lobby scene
        // to unload.
        m_CurrentUI = _LoadUITgt;

        // Frees assets that nothing references any more now that the previous UI objects are
        // destroyed.
        Resources.UnloadUnusedAssets();
	}

	public void SetLoadUIBattleEvent()
	{
		// Raises the battle-load event only when both a handler and m_UIBattle exist; otherwise
		// the call does nothing.
		if (onLoadUIBattle != null && m_UIBattle != null)
        {
			onLoadUIBattle(m_UIBattle);
        }
	}

	public bool IsUILoadComplete()
	{
		return m_IsLoadComplete;
	}

	/// <summary>
	/// Each panel reference that is set has its scene unloaded, its GameObject destroyed and its
	/// field cleared, so a second call finds nothing to release. The lobby scene is named by
	/// m_CurrentUI, while battle and farm use their fixed enum names.
	/// </summary>
	public void Release()
	{
		if (m_UILobby != null)
		{
			UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentUI.ToString());
			Destroy(m_UILobby.gameObject);
			m_UILobby = null;
		}
		if (m_UIBattle != null)
		{
			UnityEngine.SceneManagement.SceneManager.UnloadScene(UIList.UIBattle.ToString());
			Destroy(m_UIBattle.gameObject);
			m_UIBattle = null;
		}
        if (m_UIFarm != null)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(UIList.UIFarm.ToString());
            Destroy(m_UIFarm.gameObject);
            m_UIFarm = null;
        }
	}

	public void ChangeLanguage(SystemLanguage _TgtLanguage)
	{
	}

    /// <summary>
    /// Loads a level through the SceneManager singleton, then the UI scene, and then fades the
    /// loading screen out.
    /// </summary>
    public void LoadLevelAndUI(string levelName, UIList uiID, Action finishEvent = null)
    {
        StartCoroutine(LoadLevel(levelName, uiID, finishEvent));
    }

    IEnumerator LoadLevel(string levelName, UIList uiID, System.Action finishEvent = null)
    {
        bool waiting = true;

        // This is the MonoSingleton SceneManager, not UnityEngine.SceneManagement. When no
        // instance exists, the level step is skipped and only the UI is loaded.
        if (MonoSingleton<SceneManager>.Instance != null)
        {
            MonoSingleton<SceneManager>.Instance.LoadScene(levelName, () =>
            {
                waiting = false;
            });

            while (waiting)
            {
                yield return null;
            }
        }

        waiting = true;
        // Waits on LoadUI's finishEvent, which fires only for targets other than UILoading.
        LoadUI(uiID, () =>
        {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

        // m_UILoading must already be set by this point.
        m_UILoading.LoadingScreenFadeOut();
    }

    public void ShowConnectSmallLoading()
    {
        // While the loading screen has not been found yet, this logs a warning and returns.
        // Otherwise it shows the small overlay with the localized Connect01 text.
        if (m_UILoading == null)
        {
            Debug.LogWarning("無法開啟ShowSmallLoading!");
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
       
    }

    public void HideConnectSmallLoading()
    {
        // Same guard as ShowConnectSmallLoading, for hiding the overlay.
        if (m_UILoading == null)
        {
            Debug.LogWarning("無法關閉ShowSmallLoading!");
            return;
        }

        m_UILoading.HideSmallLoading();
    }
}
