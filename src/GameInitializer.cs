/*
 * Keeps one persistent instance that prepares the device and the game's managers, then moves to
 * the splash scene. Awake claims the static singleton, and Start on that instance alone caps the
 * screen resolution and sets orientation and touch input. It then reads each manager's Instance in
 * a fixed order and keeps the references. Finally it runs a coroutine that waits for UIManager to
 * report its UI loaded before loading SplashScene. It also holds a login event that other code
 * subscribes to and fires through TriggerLoginEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInitializer : MonoBehaviour
{
    //單例模式
    private static GameInitializer _instance;
    //效能
    [SerializeField]
    private GameObject _statsMonitor = null;

    /// <summary>玩家資料</summary>
    private Player m_Player = null;
    /// <summary>UI管理</summary>
    private UIManager m_UIManager = null;
    /// <summary>遊戲資料中心</summary>
    private DataCenter m_DataCenter = null;
    /// <summary>聲音管理</summary>
    private AudioManager m_AudioManager = null;
    /// <summary>遊戲關卡管理</summary>
    private StageManager m_StageManager = null;
    /// <summary>Socket連線管理</summary>
    private SocketNetManager m_SocketNetManager = null;
    /// <summary>資源管理</summary>
    private ResourceManager m_ResourceManager = null;
    /// <summary>遊戲資料管理</summary>
    private DataTable m_DataTable = null;
    /// <summary>派對軌道</summary>
    private PartyTrackController m_PartyTrack = null;

    [Space(10)]
    private Resolution deviceOriginalResolution;

    [Header("Editor Param.")]
    public string Version;

    public Camera m_InitialCameraComponent = null;
    public StageManager.StageList m_InitialStage;
    public bool goToRickyServer = false;
    [SerializeField]
    private int maxResoultion;

    public enum OZTextureFormat
    {
        NONE = -1, ETC2 = 0, PVRTC, ASTC, ATC, ETC
    }
    private OZTextureFormat m_SupportTextureFormat;
    private Action m_LoginEvent;
    /// <summary>
    /// Subscriptions go into m_LoginEvent, which OnDisable clears, so subscribers must add
    /// themselves again after the object is re-enabled.
    /// </summary>
    public event Action eventLogin
    {
        add { m_LoginEvent += value; }
        remove { m_LoginEvent -= value; }
    }

    public static GameInitializer Instance
    {
        get
        {
            return _instance;
        }
    }

    public void TriggerLoginEvent()
    {
        // With no subscribers the call only logs and returns, so nothing is queued for a later
        // subscriber.
        if (m_LoginEvent != null)
        {
            Debug.Log("呼叫登入事件 !");
            m_LoginEvent();
        }
        else
        {
            Debug.Log("登入事件為空 ! 無法出屎資料");
        }
    }

    private int _softUpdateNodeID = -1;
    public int softUpdateNodeID
    {
        get
        {
            return _softUpdateNodeID;
        }
        set
        {
            _softUpdateNodeID = value;
            // Each assignment is logged with a timestamp; until the first assignment the value is
            // -1.
            Debug.Log(DebugTool.GetTimestamp() + "[GameInitializer]設定下載資源點編號: " + _softUpdateNodeID, this);
        }
    }

    public OZTextureFormat supportTextureFormat
    {
        get
        {
            // Returns ETC2 on every device; the stored m_SupportTextureFormat field is not read
            // here.
            return OZTextureFormat.ETC2;
        }
    }

    private void Awake()
    {
        Debug.Log("遊戲初始Awake");

        // The first instance to wake claims the singleton; any later copy returns here, and its
        // Start also exits early, so it stays inert.
        if (_instance == null)
            _instance = this;
        else
            return;

        if (_instance == this && _statsMonitor != null)
            _statsMonitor.SetActive(false);
    }

    private void Start()
    {
        // Only the claimed instance is kept across scene loads and runs the setup below.
        if (_instance != this) return;

        DontDestroyOnLoad(gameObject);

        Debug.Log("開始遊戲初始化");

        DebugTool.TryCatch(delegate ()
        {
            // This is captured before any SetResolution call, so GetDeviceOriginalResolution still
            // reports the device's native size.
            deviceOriginalResolution = Screen.currentResolution;

            // The check uses the device height, but the aspect ratio comes from the current
            // window; with a 2400x1080 screen and maxResoultion 720, r1 is about 2.22 and the
            // result is 1600x720 fullscreen. A maxResoultion below 600 disables the cap.
            if (Screen.currentResolution.height > maxResoultion && maxResoultion >= 600)
            {
                float r1 = (float)Screen.width / (float)Screen.height;
                float width = maxResoultion * r1;
                Screen.SetResolution((int)width, maxResoultion, true);
            }

            Input.multiTouchEnabled = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.orientation = ScreenOrientation.AutoRotation;

            Debug.Log("[GameInitializer]Initial SocketNetManager.");
            m_SocketNetManager = SocketNetManager.Instance;
            Debug.Log("[GameInitializer]Initial SocketNetManager Complete.");
            Debug.Log("[GameInitializer]Initial Player.");
            m_Player = Player.Instance;
            Debug.Log("[GameInitializer]Initial Player Complete.");

            Debug.Log("[GameInitializer]Initial ResourceManager.");
            //產生UI Asset Bundle管理
            ResourceManager.Instance.Initial(null, false);
            Debug.Log("[GameInitializer]Initial ResourceManager Complete.");
            Debug.Log("[GameInitializer]Initial UIManager.");
            m_UIManager = UIManager.Instance;
            Debug.Log("[GameInitializer]Initial UIManager Complete.");
            Debug.Log("[GameInitializer]Initial DataCenter.");
            m_DataCenter = DataCenter.Instance;
            Debug.Log("[GameInitializer]Initial DataCenter Complete.");
            Debug.Log("[GameInitializer]Initial DataTable.");
            m_DataTable = DataTable.Instance;
            Debug.Log("[GameInitializer]Initial DataTable Complete.");
            Debug.Log("[GameInitializer]Initial StageManager.");
            m_StageManager = StageManager.Instance;
            Debug.Log("[GameInitializer]Initial StageManager Complete.");
            Debug.Log("[GameInitializer]Initial AudioManager.");
            m_AudioManager = AudioManager.Instance;
            Debug.Log("[GameInitializer]Initial AudioManager Complete.");
            Debug.Log("[GameInitializer]Initial PartyTrackController.");
            m_PartyTrack = PartyTrackController.Instance;
            Debug.Log("[GameInitializer]Initial PartyTrackController Complete.");

            // The coroutine is started by its string name, so the name must match the LateStart
            // method exactly.
            StartCoroutine("LateStart");

        });
    }

    IEnumerator LateStart()
    {
        Debug.Log("準備進入SplashScene");
        // This polls every 0.1 seconds; if isUILoadingRdy never becomes true, SplashScene is never
        // loaded.
        while (!m_UIManager.isUILoadingRdy)
        {
            Debug.Log("等待 m_UIManager.isUILoadingRdy");
            yield return new WaitForSeconds(0.1f);
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
    }

    private void OnDisable()
    {
        m_LoginEvent = null;
    }

    private void OnDestroy()
    {
        // Only the owning instance clears the static reference, so destroying a duplicate leaves
        // the live singleton in place.
        if (_instance == this)
            _instance = null;
    }

    public Resolution GetDeviceOriginalResolution()
    {
        return deviceOriginalResolution;
    }
}
