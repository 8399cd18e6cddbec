/*
 * Title screen panel. It raises eventStart when the player starts and eventToggleRuleBox when the
 * rule box changes, enabling the start and Facebook buttons only while the rules are accepted. For
 * an account not yet bound, FacebookLogin runs a coroutine that initialises the Facebook agent,
 * logs in, stores the ids and marks the account bound before starting. Failures show a message and
 * re-enable the buttons. Awake swaps the logo for non-Chinese system languages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UITitlePanel : MonoBehaviour
{
    /// <summary>
    /// 開始按下
    /// </summary>
    public event Action eventStart;
    /// <summary>
    /// 切換規範頁面
    /// </summary>
    public event Action<bool> eventToggleRuleBox;
    public Button m_FacebookBtnObject;
    /// <summary>
    /// 標題代表圖
    /// </summary>
    public Image m_Logo;
    [SerializeField] private GameObject _btnGroup;
    [SerializeField] private GameObject _rulePage;
    [SerializeField] private Button _startBtn;

    private void Awake()
    {
        DebugTool.TryCatch(() =>
        {
            // Chinese and Traditional Chinese keep the logo set in the scene. Other languages load
            // the logo prefab asynchronously and copy its sprite.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                return;

            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc<SpriteRenderer>(
                "Prefab/UI/Start_Logo",
                (prefab) =>
                {
                    if (prefab == null)
                    {
                        Debug.LogWarning("讀取logo錯誤");
                        return;
                    }

                    SpriteRenderer logoObj = prefab as SpriteRenderer;
                    m_Logo.sprite = logoObj.sprite;
                });
        });
    }

    public void OnEnable()
    {
        // The Facebook button shows only while the local account is not bound.
        m_FacebookBtnObject.gameObject.SetActive(!MonoSingleton<Player>.Instance.m_LocalData.m_IsBind);
    }

    private void OnDestroy()
    {      
        // Only the start event's subscribers are cleared here.
        eventStart = null;
    }

    public bool interactiveStart
    {
        get
        {
            // Reads only the start button, while the setter changes both buttons together.
            return _startBtn.interactable;
        }
        set
        {
            _startBtn.interactable = value;
            m_FacebookBtnObject.interactable = value;
        }
    }

    public bool enableBtns
    {
        set
        {
            _btnGroup.SetActive(value);
            _rulePage.SetActive(value);
        }
    }
    /// <summary>
    /// 開始
    /// </summary>
    public void StartEvent()
    {
        if (eventStart != null)
            eventStart();
    }

    public void Restart()
    {
        _btnGroup.SetActive(true);
        _rulePage.SetActive(true);
    }

    /// <summary>
    /// 按下同意
    /// </summary>
    public void ToggleRuleBoxEvent(bool on)
    {
        if (eventToggleRuleBox != null)
            eventToggleRuleBox(on);

        // The start and Facebook buttons follow the rule box, so they stay disabled until the
        // rules are accepted.
        interactiveStart = on;
    }

    public void GoToMainMenu()
    {
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromTitle();
    }

    public void FacebookLogin()
    {
        // A running or successful login keeps this handle set, so further clicks do nothing. The
        // handle is cleared only on the failure paths.
        if (_facebookLoginCoroutine != null)
        {
            return;
        }

        interactiveStart = false;
        _facebookLoginCoroutine = StartCoroutine("FacebookLoginCoroutine");
    }

    Coroutine _facebookLoginCoroutine;

    IEnumerator FacebookLoginCoroutine()
    {
        bool waiting = true;
        bool success = false;
        // An account that is already bound goes straight to StartEvent.
        if (!MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
        {
            if (!MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.m_IsInitialized)
            {
                MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.InitialFacebook((res) =>
                {
                    waiting = false;
                    success = res;
                });

            }
            else
            {
                waiting = false;
                success = true;
            }

            // Facebook callbacks arrive later, so each step polls its flag every 0.1 seconds.
            while (waiting)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (!success)
            {
                waiting = true;
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () =>
                {
                    waiting = false;
                });
            }

            // After a successful init this wait is already over. After a failure, it lasts until
            // the message is dismissed.
            while (waiting)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (!success)
            {
                // An init failure clears the handle so the player can try again.
                _facebookLoginCoroutine = null;
                interactiveStart = true;
                Debug.Log("FB初始失敗!!");
                yield break;
            }


            waiting = true;
            success = false;
            MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.LoginFacebook((logined) =>
            {
                waiting = false;
                success = logined;
            });

            while (waiting)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (!success)
            {
                waiting = true;
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () =>
                {
                    waiting = false;
                    // On this path the handle is cleared when the message is dismissed, before the
                    // buttons come back.
                    _facebookLoginCoroutine = null;
                });
                while (waiting)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                interactiveStart = true;
                enableBtns = true;
                Debug.Log("FB登入失敗!!");
                yield break;

            }

            // These are stored only after a successful login; StartEvent then fires with the
            // account marked bound.
            MonoSingleton<Player>.Instance.m_LocalData.m_FacebookID = MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.m_UserID;
            MonoSingleton<Player>.Instance.m_LocalData.m_FacebookMail = MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.m_UserRegenID;
            MonoSingleton<Player>.Instance.m_LocalData.m_IsBind = true;

            Debug.Log("FB登入成功!!");
        }

        StartEvent();
    }

    public void OpenRuleWeb()
    {
        // Picks either the Traditional Chinese or the English terms page by system language.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)//中文
        {
            Application.OpenURL("http://download.example/web/policy/Term-of-use_TW.html");
        }
        else
        {
            Application.OpenURL("http://download.example/web/policy/Term-of-use_EN.html");
        }
    }
}
