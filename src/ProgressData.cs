/*
 * Tracks download progress for the current pass and for the whole node. A caller sets the totals,
 * the bytes already finished and the in-flight request, and each getter combines them into byte
 * counts, ratios or speed when read.
 */
using UnityEngine;


/// <summary>
/// 軟更新進度資訊
/// </summary>
public class ProgressData
{
    #region 私有的欄位

    private string fileName = string.Empty;			// 檔案名稱
    private uint fileSize = 0;						// 檔案大小
    private TeldatiaWWW fileHttpHelper = null;			// 下載檔案的資訊
    private uint nodeTotalSize = 0;					// 節點檔案總和
    private int nodeTotalCount = 0;					// 節點檔案總數
    private uint presentTotalSize = 0;				// 現在流程中總和
    private uint presentCurrentSize = 0;			// 現在流程中目前下載和
    private int presentTotalCount = 0;				// 現在流程中總數
    private int presentCurrentCount = 0;			// 現在流程中目前數
    /// <summary>
    /// Holds a start time in Unity's Time.time seconds; 0 means unset, which makes Speed report 0.
    /// </summary>
    private float time = 0f;						// 下載速度用
    #endregion

    #region 公開的屬性

    public string FileName
    {
        get { return this.fileName; }
        set { this.fileName = value == null ? string.Empty : value; }
    }


    public uint FileSize
    {
        get { return this.fileSize; }
        set { this.fileSize = value < 0 ? 0 : value; }
    }


    public uint FileCurrentSize
    {
        // Estimates the in-flight file's bytes from the request's progress fraction: a 2000-byte
        // file at 0.25 gives 500.
        get { return this.fileHttpHelper == null ? 0 : (uint)((float)this.fileSize * this.fileHttpHelper.progress); }
    }


    public float FileProgress
    {
        get { return this.fileHttpHelper == null ? 0 : fileHttpHelper.progress; }
    }


    public TeldatiaWWW FileHttpHelper
    {
        get { return this.fileHttpHelper; }
        set { this.fileHttpHelper = value == null ? null : value; }
    }


    public uint TotalSize
    {
        get { return this.presentTotalSize; }
        set { this.presentTotalSize = value < 0 ? 0 : value; }
    }


    public uint DestSize
    {
        get { return this.presentCurrentSize; }
        set { this.presentCurrentSize = value < 0 ? 0 : value; }
    }


    /// <summary>
    /// Finished bytes of this pass (set through DestSize) plus the in-flight estimate.
    /// </summary>
    public uint CurrentSize
    {
        get { return this.presentCurrentSize + FileCurrentSize; }
    }


    public int TotalCount
    {
        get { return this.presentTotalCount; }
        set { this.presentTotalCount = value < 0 ? 0 : value; }
    }


    public int CurrentCount
    {
        get { return this.presentCurrentCount; }
        set { this.presentCurrentCount = value < 0 ? 0 : value; }
    }


    public float Progress
    {
        get { return this.presentTotalSize == 0 ? 0 : (float)CurrentSize / (float)this.presentTotalSize; }
    }


    public float Speed
    {
        get
        {
            // Average speed since the start time, truncated to whole bytes per second: 3000 bytes
            // with a start of 10.0 and a current time of 12.5 gives 1200.
            if (this.time != 0 && Time.time != this.time)
                return (int)(this.CurrentSize / (Time.time - this.time));
            else
                return 0;
        }
        set { this.time = value >= 0 ? value : 0; }
    }

    public uint NodeTotalSize
    {
        get { return this.nodeTotalSize; }
        set { this.nodeTotalSize = value < 0 ? 0 : value; }
    }

    public uint NodeCurrentSize
    {
        // Counts everything outside this pass as already done: a node total of 10000, a pass total
        // of 4000 and 1000 done give 7000, so NodeProgress reads 0.7.
        get { return NodeTotalSize - TotalSize + CurrentSize; }
    }

    public int NodeTotalCount
    {
        get { return this.nodeTotalCount; }
        set { this.nodeTotalCount = value < 0 ? 0 : value; }
    }

    public int NodeCurrentCount
    {
        // Same reasoning as the size version, applied to file counts.
        get { return NodeTotalCount - TotalCount + CurrentCount; }
    }

    public float NodeProgress
    {
        get { return this.NodeTotalSize == 0 ? 0f : (float)NodeCurrentSize / (float)this.NodeTotalSize; }
    }
    #endregion
}
