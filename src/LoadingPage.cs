/*
 * Drives the patch-download loading screen. CheckIfDownloadOrNot runs a coroutine that shows a
 * small loading indicator, waits for CheckDownloadSize, and, if the size in MB is above zero, asks
 * Yes/No before calling finishEvent with the answer and the size. CheckStatus starts CheckUpdate
 * and polls progress every half second. Each poll feeds the totalSize and downloadSize setters,
 * which redraw the bar and the text. Both coroutines reuse a TordaRixUpdatesModule on this
 * GameObject or add one, and the _grid carousel runs only while an update is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPage : MonoBehaviour
{
    Animator _animatorCache;

    [SerializeField] Image _processSlider;
    [SerializeField] Text _processText;

    [SerializeField] GridItemOnCenter _grid;

    /// <summary>
    /// Both sizes are byte counts; they are shown multiplied by 0.000001, that is, as MB.
    /// </summary>
    uint _totalSize;
    uint _downloadSize;

    /// <summary>
    /// Records that "In" has fired, so "Out" fires only after it, and "In" fires at most once per
    /// run.
    /// </summary>
    bool _uiOpened;

    Animator _animator
    {
        get
        {
            if (_animatorCache == null)
                _animatorCache = GetComponent<Animator>();

            return _animatorCache;
        }
    }

    /// <summary>
    /// The setter does not redraw anything. Set totalSize before downloadSize so the bar uses the
    /// new total, as the polling loop does.
    /// </summary>
    public uint totalSize
    {
        get { return _totalSize; }
        set { _totalSize = value; }
    }

    public uint downloadSize
    {
        get { return _downloadSize; }
        set { 
            _downloadSize = value;
            // For example, 30,000,000 of 120,000,000 bytes gives a fill of 0.25 and the text
            // "30.0/120.0 MB". A zero total shows a full bar.
            if ( totalSize > 0 )
                _processSlider.fillAmount = Mathf.Clamp( (float)_downloadSize / (float)_totalSize, 0, 1 );
            else
                _processSlider.fillAmount = 1;
            _processText.text = string.Format("{0:0.0}/{1:0.0} MB", 0.000001f * _downloadSize, 0.000001f * _totalSize);
        }
    }

    void OnEnable()
    {
        // The carousel is held off until CheckPatchAndDownload starts an update.
        _grid.enabled = false;
    }

    void OnDisable()
    {
    }

    #region 下載更新檔前詢問回覆

    public void CheckIfDownloadOrNot(int nodeID, System.Action<bool, float> finishEvent)
    {
        StartCoroutine(CheckIfDownloadOrNotCotoutine(nodeID, finishEvent));
    }

    IEnumerator CheckIfDownloadOrNotCotoutine(int nodeID, System.Action<bool, float> finishEvent)
    {
        // With no callback, the coroutine only warns and ends before any UI is shown.
        if (finishEvent == null)
        {
            Debug.LogWarning("錯誤! 沒有指定確認下載大小後的處理動作!");
            yield break;
        }

        TordaRixUpdatesModule updateModule = gameObject.GetComponent<TordaRixUpdatesModule>();
        if (updateModule == null)
            updateModule = gameObject.AddComponent<TordaRixUpdatesModule>();

        // The module's callback clears this flag, and the coroutine polls it every 0.1 s; the flag
        // is reset afterward so the dialog can reuse it.
        bool waiting = true;

        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading( LanguageParser.GetText("Connect01"), null, null);
        
        updateModule.CheckDownloadSize(nodeID.ToString(), NodeType.Regist, (bool success) => { waiting = false; });

        while (waiting)
            yield return new WaitForSeconds(0.1f);

        waiting = true;

        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

        // 檢查是否要回報
        float totalSize = 0.000001f * TordaRixUpdatesData.Instance.ProgressInfo.TotalSize;

        bool askDownload = false;
        if (totalSize > 0)
        {
            
            string msg = string.Format(LanguageParser.GetText("DownloadMessage"),totalSize);

            // Only the first callback sets askDownload; the other two only end the wait, so any
            // other way of closing the dialog answers no.
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg( msg , false, ()=>{
                waiting = false;
                askDownload = true;
            }, ()=>{
                waiting = false;
            }, null, ()=>{
                waiting = false;
            }
            , false, "Yes", "No"
            );

            while (waiting)
                yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // 那就直接更新
            askDownload = true;
        }

        // Runs in both branches, even when no dialog was shown.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();


        // finishEvent cannot be null here because of the check at the start.
        finishEvent( askDownload, totalSize);
    }

    #endregion

    #region 檢查是否需要下載更新檔

    public void CheckStatus(int nodeID, System.Action<List<TordaRixUpdatesData.ErrorCode>> finishEvent)
    {
        StartCoroutine(CheckPatchAndDownload(nodeID,finishEvent));
    }

    IEnumerator CheckPatchAndDownload(int nodeID, System.Action<List<TordaRixUpdatesData.ErrorCode>> finishEvent)
    {
        Debug.Log( "檢查AssetBundles版本狀態.." );

        TordaRixUpdatesModule updateModule = gameObject.GetComponent<TordaRixUpdatesModule>();
        if (updateModule == null)
            updateModule = gameObject.AddComponent<TordaRixUpdatesModule>();

        bool waiting = true;

        // The callback only ends the polling loop, whatever its success value; the outcome reaches
        // the caller through the error-code list passed to finishEvent at the end.
        updateModule.CheckUpdate(nodeID, (bool success) => { waiting = false; });

        // Reads TotalSize and CurrentSize from this progress object on each poll.
        var _progressInfo = TordaRixUpdates.Instance.ProgressInfo;

        string loadingfile = string.Empty;

        // Keeps the screen awake during the download; the sleep timeout is set back to the system
        // setting (-2) once the loop ends.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        int availableMem = SystemInfo.systemMemorySize;


        _grid.enabled = true;


        while (waiting)
        {
            // "In" fires on the first poll that sees a nonzero total, so an update with nothing to
            // download never shows the panel.
            if (_progressInfo.TotalSize > 0 && (!_uiOpened) )
            {
                _animator.SetTrigger("In");
                _uiOpened = true;
            }

            totalSize = _progressInfo.TotalSize;
            downloadSize = _progressInfo.CurrentSize;
 

            yield return new WaitForSeconds(0.5f);
        }

        _grid.enabled = false;

        Screen.sleepTimeout = -2;

        Debug.Log("結束AssetBundles版本狀態確認 !");

        if (_uiOpened)
        { 
            _animator.SetTrigger("Out");
            _uiOpened = false;
        }

        // Gives the "Out" animation a second to play before the callback runs.
        yield return new WaitForSeconds(1f);

        // Passes null instead of a list when no TordaRixUpdatesData instance exists.
        if (finishEvent != null)
            finishEvent( TordaRixUpdatesData.Instance!=null ? TordaRixUpdatesData.Instance.errorCodeList : null );
    }

    #endregion
}
