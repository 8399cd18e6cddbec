/*
 * Holds the single shared state for one soft-update run: node identity and MD5, retry and timeout
 * settings, the old and new node lists, the computed download and delete lists, progress, and
 * accumulated errors. CreateInstance must run before Instance is read. Init must run before
 * ProgressInfo is used, since it is null until then. Every task in the chain reads and writes this
 * object, and a non-empty Error is what the tasks check before stopping.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 軟更新主控程式
/// </summary>
public class TordaRixUpdatesData
{
    #region 公開的列舉

    /// <summary>
    /// These are the codes collected by AddError, each kept at most once in the list.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,                   //無
        MemoryFail01,               //更新檔載入記憶體失敗
        WriteDataToStorageFail,     //更新檔下載出來失敗
        RequestNodeListFail,        //讀取伺服器端節點列表失敗
        RequestFileFail,            //讀取伺服器端檔案失敗
        RequestNodeMD5Fail,         //讀取伺服器端節點MD5資訊失敗
    }


    /// <summary>
    /// 節點下載狀態
    /// </summary>
    public enum eNodeStatus
    {
        /// <summary>
        /// None is the value after Init; FormatNodeStatus produces only Off and On.
        /// </summary>
        None = 0,           // 無,最初始狀態
        Off = 1,            // 關閉: 手動
        On = 2              // 開啟: 遠端可修改狀態
    }

    #endregion

    #region 私有的欄位

    /// <summary>
    /// Set once by CreateInstance and cleared by DestroyInstance.
    /// </summary>
    private static TordaRixUpdatesData instance;
    private string _appId = string.Empty;					// 應用程式的ID
    private string nodeId = string.Empty;					// 節點Id
    private NodeType nodeType = NodeType.Regist;			// 節點種類
    private string nodeMd5 = string.Empty;					// 節點Md5
    private eNodeStatus nodeStatus = eNodeStatus.None;	    // 節點狀態
    private string nodeUrlRoot = string.Empty;				// 節點Url根路徑
    private string fileUrlRoot = string.Empty;				// 檔案Url根路徑
    /// <summary>
    /// Starts true and is cleared by the node MD5 comparison when the saved MD5 matches.
    /// </summary>
    private bool isNeedUpdate = true;						// 是否需要更新
    private string _nodeListFileName;                       // 節點列表檔名
    private int resendTime = 1;								// 重寄次數
    private float timeout = 1f;								// URL Time Out
    // 錯誤狀態
    private string error = string.Empty;
    /// <summary>
    /// Holds distinct error codes. Init does not clear this list, so callers clear it themselves
    /// before a new run.
    /// </summary>
    private List<ErrorCode> _errorCodeList = new List<ErrorCode>();

    // NodeList檔案內容
    private Hashtable currentList = null;					// 目前的NodeList內容
    private Hashtable destList = null;						// 新的NodeList內容

    // 更新操作內容中的清單
    private Dictionary<string, uint> downloadList = null;   // 下載的檔案清單
    private List<string> deleteList = null;					// 刪除的檔案清單

    // 進度資訊
    private ProgressData progressInfo;						// 進度資訊

    #endregion

    #region 建構子

    /// <summary>
    /// Later calls are ignored while an instance exists, so a different app id has no effect until
    /// DestroyInstance runs.
    /// </summary>
    public static void CreateInstance(string iAppId)
    {
        if (instance == null)
            instance = new TordaRixUpdatesData(iAppId);
    }


    /// <summary>
    /// 私有的主控程式建構方法，確保只有一份TordaRixUpdatesData存在。
    /// </summary>
    /// <param name="iAppId">應用程式的ID</param>
    private TordaRixUpdatesData(string iAppId)
    {
        this._appId = iAppId;
    }

    #endregion

    #region 公開的屬性

    public static TordaRixUpdatesData Instance
    {
        get { return instance; }
    }


    /// <summary>
    /// After this call, Instance returns null until CreateInstance runs again, and a full garbage
    /// collection is requested.
    /// </summary>
    public static void DestroyInstance()
    {
        instance = null;

        System.GC.Collect();
    }



    public string AppId
    {
        get { return this._appId; }
    }


    /// <summary>
    /// 節點編號
    /// </summary>
    public string NodeId
    {
        get { return this.nodeId; }
        set { this.nodeId = value == null ? string.Empty : value; }
    }


    /// <summary>
    /// 伺服器節點類型
    /// </summary>
    public NodeType NodeType
    {
        get { return this.nodeType; }
        set { this.nodeType = value; }
    }


    /// <summary>
    /// 全部檔案包的Md5值
    /// </summary>
    public string NodeMd5
    {
        get { return this.nodeMd5; }
        set { this.nodeMd5 = value == null ? string.Empty : value; }
    }


    /// <summary>
    /// 全部檔案包的下載狀態
    /// </summary>
    public eNodeStatus NodeStatus
    {
        get { return this.nodeStatus; }
        set { this.nodeStatus = value; }
    }


    /// <summary>
    /// 清單檔的位置
    /// </summary>
    public string NodeUrlRoot
    {
        get { return this.nodeUrlRoot; }
        set { this.nodeUrlRoot = value == null ? string.Empty : value; }
    }


    /// <summary>
    /// 檔案包的位置
    /// </summary>
    public string FileUrlRoot
    {
        get { return this.fileUrlRoot; }
        set { this.fileUrlRoot = value == null ? string.Empty : value; }
    }


    /// <summary>
    /// 確認是否需要更新
    /// </summary>
    public bool IsNeedUpdate
    {
        get { return this.isNeedUpdate; }
        set { this.isNeedUpdate = value; }
    }

    public string NodeListFileName
    {
        get { return this._nodeListFileName; }
        set { this._nodeListFileName = value == null ? string.Empty : value; }
    }

    /// <summary>
    /// 通訊重試次數
    /// </summary>
    public int ResendTime
    {
        get { return this.resendTime; }
        // A negative count falls back to 1, while 0 is accepted.
        set { this.resendTime = value < 0 ? 1 : value; }
    }


    /// <summary>
    /// 通訊Time Out秒數
    /// </summary>
    public float Timeout
    {
        get { return this.timeout; }
        // A negative timeout falls back to 1 second, while 0 is accepted.
        set { this.timeout = value >= 0 ? value : 1f; }
    }

    /// <summary>
    /// 軟更新發生的錯誤訊息
    /// </summary>
    public string Error
    {
        get { return this.error; }
    }

    /// <summary>
    /// 加入錯誤代碼
    /// </summary>
    /// <param name="iError"></param>
    /// <param name="code"></param>
    public void AddError(string iError, ErrorCode code)
    {
        // Messages accumulate one per line: errors "a" and "b" give "a\nb\n". Tasks stop as soon
        // as this string is non-empty.
        this.error += iError + '\n';

        if (!this._errorCodeList.Contains(code))
        {
            this._errorCodeList.Add(code);
        }
    }

    public List<ErrorCode> errorCodeList
    {
        get { return _errorCodeList; }
    }
    #endregion

    #region 內部的屬性

    /// <summary>
    /// 目前NodeList內容
    /// </summary>
    public Hashtable CurrentList
    {
        get { return this.currentList; }
        set { this.currentList = value; }
    }


    /// <summary>
    /// 新NodeList的內容
    /// </summary>
    public Hashtable DestList
    {
        get { return this.destList; }
        set { this.destList = value; }
    }


    /// <summary>
    /// 下載的檔案清單
    /// </summary>
    public Dictionary<string, uint> DownloadList
    {
        get { return this.downloadList; }
        set { this.downloadList = value; }
    }


    /// <summary>
    /// 刪除的檔案清單
    /// </summary>
    public List<string> DeleteList
    {
        get { return this.deleteList; }
        set { this.deleteList = value; }
    }


    /// <summary>
    /// 進度資訊
    /// </summary>
    public ProgressData ProgressInfo
    {
        get { return this.progressInfo; }
    }

    #endregion

    #region 公開方法

    /// <summary>
    /// Reads through GetNodeMd5, so a missing or unreadable file counts as absent.
    /// </summary>
    public bool HasLocalNodeMd5()
    {
        return !string.IsNullOrEmpty(GetNodeMd5());
    }
    public void SaveNodeMd5()
    {
        this.SaveNodeMd5(this.nodeMd5);
    }


    /// <summary>
    /// 存節點Md5值
    /// </summary>
    public void SaveNodeMd5(string iNodeMd5)
    {
        // The node id only gates the write. The file name uses the fixed suffix 0, not the id, so
        // every node shares one MD5 file.
        if (!string.IsNullOrEmpty(this.nodeId) && iNodeMd5 != null)
        {
            SoftUpdatesWriter nodeMd5Writer = new SoftUpdatesWriter();

            string nodeMd5Path = string.Format("{0}.txt", TordaRixUpdatesConfig.MergeLocalFilePath(
                string.Format("{0}_{1}", TordaRixUpdatesConfig.Instance.JSON_NODE_MD5, 0)));
            nodeMd5Writer.WriteToFile(nodeMd5Path, iNodeMd5);
        }
        else
            UnityEngine.Debug.LogWarning(string.Format("Set NodeMd5(NodeID:{0}) fail.", iNodeMd5));
    }


    /// <summary>
    /// 從設備上取得節點Md5值
    /// </summary>
    public string GetNodeMd5()
    {
        // This path must match the one in SaveNodeMd5: the configured MD5 base name plus "_0.txt"
        // under the local folder.
        string nodeMd5Path = string.Format("{0}.txt", TordaRixUpdatesConfig.MergeLocalFilePath(
                            string.Format("{0}_{1}", TordaRixUpdatesConfig.Instance.JSON_NODE_MD5, 0)));

        try
        {
            if (System.IO.File.Exists(nodeMd5Path))
            {
                System.IO.StreamReader fileStream = new System.IO.StreamReader(nodeMd5Path);

                if (fileStream != null)
                {
                    // Trimming drops trailing newlines or spaces, so the comparison with the
                    // server value is exact.
                    string content = fileStream.ReadToEnd().Trim();

                    fileStream.Close();

                    return content;
                }
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        catch (System.Exception exc)
        {
            // Any read failure is logged and reported as no saved MD5.
            UnityEngine.Debug.LogError(exc);
            return string.Empty;
        }
    }


    /// <summary>
    /// 格式化nodleStatus
    /// </summary>
    public eNodeStatus FormatNodeStatus(string iNodeStatus)
    {
        // Only "0" and "1" are accepted; any other string, null included, throws
        // NotSupportedException.
        switch (iNodeStatus)
        {
            case "0":
                return TordaRixUpdatesData.eNodeStatus.Off;
            case "1":
                return TordaRixUpdatesData.eNodeStatus.On;
        }

        throw new System.NotSupportedException("not support this type : " + iNodeStatus);
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Defaults are an empty node id, the Regist type, 3 resends and a 30 second timeout.
        this.Init(string.Empty, NodeType.Regist, 3, 30f);
    }


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="iNodeId">節點Id</param>
    /// <param name="iNodeType">監控的節點種類</param>
    /// <param name="iResendTime">資料包重新傳送次數</param>
    /// <param name="iTimeout">資料包通訊超時時間</param>
    public void Init(string iNodeId, NodeType iNodeType, int iResendTime, float iTimeout)
    {
        // The id, timeout and resend count go through their property setters so the null and
        // negative rules apply.
        this.NodeId = iNodeId;
        this.NodeType = iNodeType;
        this.nodeMd5 = string.Empty;
        this.nodeStatus = eNodeStatus.None;
        this.fileUrlRoot = string.Empty;
        this.isNeedUpdate = true;
        this.Timeout = iTimeout;
        this.ResendTime = iResendTime;

        // Clears the error text and all lists so a new run starts clean. AppId, NodeUrlRoot,
        // NodeListFileName and the error-code list keep their values.
        this.error = string.Empty;
        this.currentList = null;
        this.destList = null;
        this.downloadList = null;
        this.deleteList = null;
        // A fresh ProgressData replaces the old one, so a reference held to the previous object no
        // longer sees new values.
        this.progressInfo = new ProgressData();
    }

    #endregion
}
