/*
 * Adds up the per-file sizes on the shared download list and stores the sum as the progress total
 * that later steps measure against. A recorded error stops the chain, and a null list skips
 * straight to the next task.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 檢查本地暫存資料夾是否有遺漏檔案
/// </summary>
public class CheckDownloadSize : TordaRixUpdatesTask
{
	public CheckDownloadSize(TordaRixUpdatesTask iNextTask) : base(iNextTask) {}

	protected override void Work()
	{
		if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
		{
			this.Stop();
			return;
		}
		if (TordaRixUpdatesData.Instance.DownloadList == null)
		{
			Debug.LogWarning("沒有下載列表");
			this.NextTask();
			return;
		}

		string fileName = string.Empty;

        Dictionary<string, uint> currentDownLoadList = TordaRixUpdatesData.Instance.DownloadList;

        UnityEngine.Debug.Log("File Path: " + TordaRixUpdatesConfig.MergeLocalFilePath(string.Empty));
        uint totalSize = 0;
        // Each value is one file's byte size, so {a:100, b:250} gives a total of 350.
        foreach (KeyValuePair<string, uint> downloadData in currentDownLoadList) {
            totalSize += downloadData.Value;
        }
        
		TordaRixUpdatesData.Instance.ProgressInfo.TotalSize = totalSize;
		this.NextTask();
	}
}
