/*
 * Runs the title screen's start sequence as a chain, each step started from the previous step's
 * success callback. CheckConnectCoroutine connects to the proxy. GoodToEat sends a value from an
 * Android plugin. CheckServerService and CheckVersion then query the server.
 * ConnectToGameServerAndCheckPatch connects to the game server. CheckPatch and the loading page
 * handle downloads, and NextProcessAfterPatch loads resources and logs in before the stage
 * changes. Most network steps arm InvokeTimeoutReset 20 seconds ahead and cancel it when a reply
 * arrives. Failures either re-enable the start button or reload the StartPage scene. The panel's
 * interactiveStart flag gates both a new start and the Escape quit dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIStartPage : MonoBehaviour {


    #region SerializeField member

    [SerializeField]
    private Animator    _pageAnimator;

    [SerializeField]
    private UITitlePanel    _startPage;

    [SerializeField]
    private LoadingPage     _loadingPage;

    [SerializeField]
    private AudioSource _audioSourceBGM;

    /// <summary>
    /// Played by StartProcess only when the player's sound setting is on.
    /// </summary>
    [SerializeField]
    private AudioSource m_StartButtonSound;

    [Tooltip("標題畫面音樂")]
    public FlowMusicList  TitleBgm;
    #endregion

    #region Editor Parameter
    [Header("Editor Param.")]
    public bool     _skipLoginCheck;
    #endregion

    [SerializeField]
    /// Debug用
    /// 若設為-1，則以線上版本號碼偵測
    private int     _debugDownloadNodeID = -1;

    private AndroidJavaObject activityContext = null;

    #region MonoBehaviour Methods

	/// <summary>
	/// Sets enableTryCatch before any method here calls DebugTool.TryCatch; OnEnable, which follows
	/// Awake, sets interactiveStart back to true.
	/// </summary>
	private void Awake() {
        DebugTool.enableTryCatch = true;
        DebugTool.TryCatch(() => {
            _startPage.interactiveStart = false;
        });
    }

	/// <summary>
	/// Drops any existing server connection so the start sequence begins without one.
	/// </summary>
	private void Start () {
        this._pageAnimator.SetTrigger("In_Start");

        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }

    /// <summary>
    /// Subscribes here and unsubscribes in OnDisable, so StartProcess is attached only while
    /// enabled and is not added twice on re-enable; BGM mute mirrors the saved music setting.
    /// </summary>
    private void OnEnable() {
        _startPage.eventStart += StartProcess;
        _startPage.interactiveStart = true;

        DebugTool.TryCatch(() => {
            MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
            this._audioSourceBGM.mute = !MonoSingleton<Player>.Instance.m_LocalData.m_IsMusicOn;
        });
    }

    private void OnDisable() {
        _startPage.eventStart -= StartProcess;
        _startPage.interactiveStart = false;
    }

    /// <summary>
    /// Unsubscribes again before the panel reference is cleared, since it would be unreachable
    /// afterwards.
    /// </summary>
    private void OnDestroy() {
        _startPage.eventStart -= StartProcess;
        _startPage = null;
        _loadingPage = null;
    }

    #region UIManager.m_UILoading之MessageBox集
    /// <summary>
    /// Yes button of the Escape dialog: hides the dialog and quits; any exception from the UI calls
    /// is ignored.
    /// </summary>
    private void CheckYesAction() {
        try {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();

            Application.Quit();
        } catch {
        }
    }
    private void CheckNoAction() {
        try {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        } catch {
        }
    }
    private void CheckCloseAction() {
        try {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        } catch {
        }
    }
    #endregion

    /// <summary>
    /// Input keycode[KeyCode.Escape]事件處理。
    /// </summary>
    private void Update() {
        // UIManager and m_UILoading are null-checked on each frame; the quit dialog opens only
        // while interactiveStart is true, so Escape does nothing once a start is in progress.
        if(MonoSingleton<UIManager>.Instance != null) {
            if (MonoSingleton<UIManager>.Instance.m_UILoading != null) {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() &&
                    _startPage != null &&
                    _startPage.interactiveStart) {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-20"),
                        false, CheckYesAction, CheckNoAction, null, CheckCloseAction, false, "Yes", "No");
                }
            }
        }
    }

    #endregion

    #region Callback
    /// <summary>
    /// Clearing interactiveStart blocks a second press; stopping by name before starting keeps a
    /// single CheckConnectCoroutine running.
    /// </summary>
    public void StartProcess() {

        // Play Sound
        if (MonoSingleton<Player>.Instance.m_LocalData.m_IsSoundOn) {
            m_StartButtonSound.Play();
        }

        _startPage.interactiveStart = false;

        StopCoroutine("CheckConnectCoroutine");
        StartCoroutine("CheckConnectCoroutine");
    }
    #endregion

    #region Private Method

    /// <summary>
    /// Runs when a 20-second Invoke is not cancelled in time; StopAllCoroutines ends whichever step
    /// is waiting, and the message's callback restores the title so the player can press start
    /// again.
    /// </summary>
    private void InvokeTimeoutReset() {
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        StopAllCoroutines();

        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("ConnectFail01"), string.Empty, () => {
            MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            _startPage.interactiveStart = true;
            _startPage.Restart();
        });
    }

    /// <summary>
    /// Waits one frame after showing the connecting message before the connection is attempted.
    /// </summary>
    private IEnumerator CheckConnectCoroutine() {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);

        yield return null;

        // The timeout is armed before connecting and cancelled in the reply. Code 1 goes on to
        // GoodToEat; code 2 opens a dialog whose first action opens a store link and second
        // reloads StartPage; any other code resets the title.
        this.Invoke("InvokeTimeoutReset", 20);
        MonoSingleton<SocketNetManager>.Instance.ConnectToProxy((int resCode) => {
            this.CancelInvoke("InvokeTimeoutReset");
            switch (resCode) {
                case 1: {
                    this.GoodToEat();
                    break;
                }
                case 2: {
                    MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("ConnectFail03"), false, null, null, () => {
                        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                        }
                        else {
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                        }
                    }, () => {
                        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
                    }, false, "Yes", "No");
                    break;
                }
                default: {
                    MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("ConnectFail01"), string.Empty, () => {
                        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

                        _startPage.interactiveStart = true;
                        _startPage.Restart();
                    });
                    break;
                }
            }
        });
    }

    /// <summary>
    /// The message's callback quits the application; this path offers no return to the title.
    /// </summary>
    private void NotGoodToEat() {
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("InvalidKeystore"), string.Empty, () => {
            Application.Quit();
        });
    }
    /// <summary>
    /// Reads the current Android activity and passes it to the plugin's static isGoodToEat, whose
    /// int is sent as hash_code. A null activity, a thrown exception (the second TryCatch delegate)
    /// or a reply status other than 1 all lead to NotGoodToEat. Status 1 starts CheckServerService,
    /// and a send error re-enables the start button.
    /// </summary>
    private void GoodToEat() {
        DebugTool.TryCatch(() => {
            AndroidJavaObject context = null;

            using (var c = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                context = c.GetStatic<AndroidJavaObject>("currentActivity");
            }

            if (context == null) {
                this.NotGoodToEat();
                return;
            }

            using (var c = new AndroidJavaClass("com.teldatia.lgplugin.lite")) {
                if (c == null) {
                    this.NotGoodToEat();
                    return;
                }

                Packet.CheckHashCodeReq pak = new Packet.CheckHashCodeReq();
                pak.hash_code = c.CallStatic<int>("isGoodToEat", context);

                // A separate timeout covers this packet's reply, since the proxy connection
                // timeout was already cancelled.
                this.Invoke("InvokeTimeoutReset", 20);

                pak.Send(PacketType.CheckHashCodeRes, (Packet.CheckHashCodeRes res) => {
                    this.CancelInvoke("InvokeTimeoutReset");

                    if (res.status_code != 1) {
                        this.NotGoodToEat();
                    }
                    else {
                        StopCoroutine("CheckServerService");
                        StartCoroutine("CheckServerService");
                    }

                }, (SocketNetManager.SendError errorID) => {
                    this.CancelInvoke("InvokeTimeoutReset");

                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () => {

                        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();

                        if (this._startPage != null) {
                            this._startPage.enableBtns = true;
                            this._startPage.interactiveStart = true;
                        }
                    }, null);
                });
            }
        }, () => { this.NotGoodToEat(); });
    }

    /// <summary>
    /// Polls the waiting flag every 0.1 seconds. The reply clears it and records the code. The
    /// 20-second timeout info also clears it but leaves responseCode at -1 and reloads StartPage.
    /// The current connection is then dropped before the game server is contacted.
    /// </summary>
    private IEnumerator CheckVersion() {
        ///////////////////// 檢查是否有新版或封版 /////////////////////
        bool waiting = true;
        MonoSingleton<SocketNetManager>.Instance.AddTimeoutInfo(PacketType.AskServerPathRespons,
            () => {
                waiting = false;
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
            }, null, 20);

        int responseCode = -1;
        MonoSingleton<SocketNetManager>.Instance.RequestGameServerAddress((int resCode) => {
            responseCode = resCode;
            waiting = false;
        });

        while (waiting) {
            yield return new WaitForSeconds(0.1f);
        }

        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

        // Neither dialog action clears waiting, so the loop below parks the coroutine until the
        // scene reload or StopAllCoroutines ends it.
        if (responseCode == 2) {
            waiting = true;

            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("ConnectFail03"), false, null, null, () => {
                if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                }
                else {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                }
            }, () => {
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
            }, false, "Yes", "No");

            while (waiting) {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Only an accepted check (1) names a game server to go on to. A failed one (0) returns to
        // the title, as the timeout's message (-1) already has.
        if (responseCode != 1) {
            if (responseCode == 0) {
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
            }
            yield break;
        }

        /// Delay 0.1 seconds
        yield return new WaitForSeconds(0.1f);

        this.ConnectToGameServerAndCheckPatch();
    }

    /// <summary>
    /// Waits for GameInitializer to report a softUpdateNodeID other than -1; if it has not after 20
    /// seconds, InvokeTimeoutReset stops this coroutine.
    /// </summary>
    private IEnumerator CheckPatch() {
        this.Invoke("InvokeTimeoutReset", 20);

        while (GameInitializer.Instance.softUpdateNodeID == -1) {
            yield return new WaitForSeconds(0.1f);
        }

        this.CancelInvoke("InvokeTimeoutReset");

        DebugTool.TryCatch(() => {
            this._startPage.enableBtns = false;
            this._loadingPage.gameObject.SetActive(true);
            // With no download the title scene reloads. A download with a positive total size runs
            // CheckStatus; a null or empty error list continues to NextProcessAfterPatch, and any
            // errors go to ErrorProcess. A download reporting a size of 0 or less goes straight
            // on.
            this._loadingPage.CheckIfDownloadOrNot(this._debugDownloadNodeID < 0 ? GameInitializer.Instance.softUpdateNodeID : this._debugDownloadNodeID, (bool startDownload, float totalSize) => {

                if (startDownload) {
                    if (totalSize > 0f) {
                        this._loadingPage.CheckStatus(_debugDownloadNodeID, (List<TordaRixUpdatesData.ErrorCode> errorCodeList) => {

                            if (errorCodeList == null || errorCodeList.Count <= 0) {
                                this.StopCoroutine("NextProcessAfterPatch");
                                this.StartCoroutine("NextProcessAfterPatch");
                            }
                            else {
                                this.StartCoroutine(this.ErrorProcess(errorCodeList));
                            }
                        });
                    }
                    else {
                        this.StopCoroutine("NextProcessAfterPatch");
                        this.StartCoroutine("NextProcessAfterPatch");
                    }
                }
                else {
                    MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
                }
            });
        });
    }

    /// <summary>
    /// A status other than 1 shows a message whose two actions reload StartPage or open an external
    /// page. waiting stays true, so CheckVersion is not started. The second callback passed to Send
    /// also reloads StartPage.
    /// </summary>
    private IEnumerator CheckServerService() {
        bool waiting = true;
        Packet.AskServerMaintenanceRequest pack = new Packet.AskServerMaintenanceRequest();
        pack.Send((Packet.AskServerMaintenanceRespons res) => {
            if (res.status_code != 1) {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-4"), true, () => {
                    MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
                }, () => {
                    Application.OpenURL("https://www.facebook.com/example.game.page");
                });
            }
            else {
                waiting = false;
            }
        }, () => {
            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
        }, null);

        while (waiting) {
            yield return new WaitForSeconds(0.1f);
        }

        this.StopCoroutine("CheckVersion");
        this.StartCoroutine("CheckVersion");
    }

    /// <summary>
    /// Connects to the IP and port SocketNetManager holds for the game server; only code 1
    /// continues to CheckPatch, and any other code resets the title.
    /// </summary>
    private void ConnectToGameServerAndCheckPatch() {
        this.Invoke("InvokeTimeoutReset", 20);

        MonoSingleton<SocketNetManager>.Instance.ConnectToServer((int resCode) => {
            this.CancelInvoke("InvokeTimeoutReset");
            switch (resCode) {
                case 1: {
                    this.StopCoroutine("CheckPatch");
                    this.StartCoroutine("CheckPatch");
                    break;
                }
                default: {
                    MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("ConnectFail01"), string.Empty, () => {

                        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

                        _startPage.interactiveStart = true;
                        _startPage.Restart();
                    });
                    break;
                }
            }
        }, new string[] { MonoSingleton<SocketNetManager>.Instance.gameServerIP, MonoSingleton<SocketNetManager>.Instance.gameServerPort }, true);
    }

    /// <summary>
    /// Shows one message per error code in list order and waits for each one's callback before the
    /// next. finishEvent is shared, so waiting is set back to true before each message. Example:
    /// [MemoryFail01, RequestFileFail] shows the MemoryFail01 text, then the ConnectFail01 text,
    /// then fades out and reloads StartPage. Codes without their own text show the enum name; an
    /// empty list just fades out and reloads.
    /// </summary>
    private IEnumerator ErrorProcess(List<TordaRixUpdatesData.ErrorCode> errorCodeList) {
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        bool waiting = true;
        System.Action finishEvent = () => {
            waiting = false;
        };

        foreach (var code in errorCodeList) {
            waiting = true;
            switch (code) {
                case TordaRixUpdatesData.ErrorCode.MemoryFail01: {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("MemoryFail01"), false, finishEvent, null);
                    break;
                }
                case TordaRixUpdatesData.ErrorCode.RequestFileFail: {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, finishEvent, null);
                    break;
                }
                case TordaRixUpdatesData.ErrorCode.WriteDataToStorageFail:
                case TordaRixUpdatesData.ErrorCode.RequestNodeListFail:
                default: {
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(code.ToString(), false, finishEvent, null);
                    break;
                }
            }

            while (waiting) {
                yield return new WaitForSeconds(0.1f);
            }
        }

        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
    }
    /// <summary>
    /// Hides the loading page, then waits for UIManager and its m_UILoading to exist. It starts
    /// resource initialisation and switches language, and polls IsReady before DataTable.Initial
    /// runs. The stored user name is requested and awaited only when m_IsBind is set. Finally it
    /// sends the login request with a 20-second timeout.
    /// </summary>
    private IEnumerator NextProcessAfterPatch() {
        this._loadingPage.gameObject.SetActive(false);

        while (MonoSingleton<UIManager>.Instance == null || MonoSingleton<UIManager>.Instance.m_UILoading == null) {
            yield return new WaitForSeconds(0.1f);
        }

        /// 初始化Resource資料
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        MonoSingleton<ResourceManager>.Instance.Initial(null, true);

        MonoSingleton<UIManager>.Instance.SwitchLanguage();
        while (!MonoSingleton<ResourceManager>.Instance.IsReady) {
            yield return new WaitForSeconds(0.1f);
        }

        MonoSingleton<DataTable>.Instance.Initial();

        /// 取得Facebook名稱
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("Connect01"), null, null);
        if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind) {
            bool waiting = true;
            MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.RequestUserName((bool hasName, string fbName) => {
                if (hasName) {
                    // The stored name is replaced only when the request reports one; waiting is
                    // cleared either way.
                    MonoSingleton<Player>.Instance.m_LocalData.m_FacebookName = fbName;
                }
                waiting = false;
            });
            while (waiting) {
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Reset to -1 before the login request is sent.
        MonoSingleton<Player>.Instance.m_FreeGachaStatus = -1;

        /// 登入遊戲伺服器
        this.Invoke("InvokeTimeoutReset", 20);

        // The reply goes to ChangePhaseToMainMenuFromTitleReaction; a send error cancels the
        // timeout and re-enables the start button.
        MonoSingleton<SocketNetManager>.Instance.RequestLoginServer(ChangePhaseToMainMenuFromTitleReaction, (SocketNetManager.SendError errorID) => {
            this.CancelInvoke("InvokeTimeoutReset");
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () => {
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();

                if (this._startPage != null) {
                    this._startPage.enableBtns = true;
                    this._startPage.interactiveStart = true;
                }
            }, null);
        });
    }

    /// <summary>
    /// Cancels the pending timeout, clears RequestLoginReaction and disconnects before the message
    /// that reloads StartPage.
    /// </summary>
    private void ChangePhaseToMainMenuFromTitleTimeoutAction() {
        this.CancelInvoke("InvokeTimeoutReset");

        MonoSingleton<SocketNetManager>.Instance.RequestLoginReaction = null;
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

        /// 通知UILoading隱藏SmallLoading
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

        /// 通知出回到Title畫面
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () => {

            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
        }, null);
    }

    /// <summary>
    /// Continues when status_code is 1 or _skipLoginCheck is set: it initialises AudioManager and
    /// picks TeachStage when tutorial progress is 0, otherwise LobbyStage. Any other status
    /// re-enables the start button.
    /// </summary>
    private void ChangePhaseToMainMenuFromTitleReaction(Packet.UserLoginRes _RespPak) {
        this.CancelInvoke("InvokeTimeoutReset");

        if (_RespPak.status_code == 1 || _skipLoginCheck) {
            /// 通知UILoading隱藏SmallLoading
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            /// 通知UILoading文字淡入及切換下一關
            MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeIn();

            MonoSingleton<AudioManager>.Instance.Initial();

            if ((int)MonoSingleton<Player>.Instance.m_TutorialProgress == 0) {
                MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.TeachStage, false);
            }
            else {
                MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.LobbyStage, false);
            }
        }
        else {
            /// 通知UILoading隱藏SmallLoading，並顯示連線錯誤訊息
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () => {
                MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                this._startPage.enableBtns = true;
                this._startPage.interactiveStart = true;
            }, null);
        }
    }

    #endregion
}
