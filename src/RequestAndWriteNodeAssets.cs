/*
 * Downloads the files in DownloadList one at a time, saves each under the local root, and after
 * each file rewrites the current list on disk. Work builds a queue from DownloadList, fills the
 * shared ProgressInfo, sends the first request and starts the CheckTimeOut coroutine. The response
 * delegate then chains itself: it handles one result and sends the next request. A failed request
 * is resent up to ResendTime times before an error is recorded. Once downloading has started, both
 * success and error paths finish through EndAndNextTask, which stops the watchdog loop.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.IO;

/// <summary>
/// <term>下載封包資料檔案並存檔:TordaRixUpdatesTask.</term>
/// <description>
///   <list type="">
///     <item><term>若下載成功, 在存Package的檔案後, 再重新寫入CurrentList, 使Package檔和CurrentList完全正確</term></item>
///   </list>
/// </description>
/// </summary>
public class RequestAndWriteNodeAssets : TordaRixUpdatesTask
{
	/// <summary>
	/// These hold the file name and progress seen by the previous CheckTimeOut pass, so the next
	/// pass can compare against them.
	/// </summary>
	private string tempFileName = string.Empty;

	private float tempProgress = 0f;

	private bool isCheckTimeOut = false;

	public RequestAndWriteNodeAssets (TordaRixUpdatesTask iNextTask) 
		: base (iNextTask)
	{}

	protected override void Work ()
	{
		// 如果有錯誤發生則結束.
		if (!string.IsNullOrEmpty (TordaRixUpdatesData.Instance.Error)) {
			Stop ();
			return;
		}

		if (TordaRixUpdatesData.Instance.DownloadList != null) {
			string _error = string.Empty;
			Queue<string> _downloadQueue = new Queue<string> ();
			Dictionary<string, uint> _downloadList = TordaRixUpdatesData.Instance.DownloadList;
			SoftUpdatesWriter _writer = new SoftUpdatesWriter ();

			Debug.Log ("File Path: " + TordaRixUpdatesConfig.MergeLocalFilePath (string.Empty));

			// 計算更新總大小
			uint _nodeTotalSize = 0;
			// The sum covers every file in DestList, not only the files to download, and gives the
			// node's full size for the progress display.
			foreach (DictionaryEntry entry in TordaRixUpdatesData.Instance.DestList)
			{
				// Each DestList value is expected to be an ArrayList whose first element is a
				// boxed double, so [2048.0, ...] adds 2048 bytes. Any value that is not a list
				// adds 0.
				uint _fileSize = (uint)(entry.Value is ArrayList ? (uint)(double)(entry.Value as ArrayList)[0] : 0);
				_nodeTotalSize += _fileSize;
			}


			// 計算更新下來的總大小.
			uint _totalSize = 0;
			foreach (KeyValuePair<string,uint> entry in TordaRixUpdatesData.Instance.DownloadList)
			{
				_downloadQueue.Enqueue (entry.Key);
				_totalSize += entry.Value;
			}
			

			if (_downloadQueue.Count > 0) {

				TeldatiaWWW _httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset (_downloadQueue.Peek ());
				int tempResendTime = 0;

				Action _response = null;
				// The delegate is declared as null and then assigned, so it can pass itself to
				// Send and keep the chain going for each queued file.
				_response = delegate() {
				    
					// The head of the queue stays in place until its file is saved, so Peek names
					// the file this response belongs to.
					if (_httpHlper.bytes != null) {

						tempResendTime = 0;
						TordaRixUpdatesData.Instance.ProgressInfo.CurrentCount += 1;
						TordaRixUpdatesData.Instance.ProgressInfo.DestSize += _downloadList [_downloadQueue.Peek ()];

						// Any exception in this block, including one from the path check or from
						// the list update, is reported as a write failure and ends the task.
						try {
							string _localFilePath = TordaRixUpdatesConfig.MergeLocalFilePath (_downloadQueue.Peek ());
							// Rejects a queued name such as "../x" that would resolve outside the
							// local root.
							if (!IsInsideLocalRoot (_localFilePath)) {
								throw new IOException (string.Format ("File path is outside the local folder. File name:{0}", _downloadQueue.Peek ()));
							}
							_writer.WriteToFile (_localFilePath, _httpHlper.bytes);
							//寫入之前先計算一次目前的 current list
						    _writer.WriteToFile (
						        TordaRixUpdatesConfig.Instance.MergeLocalListPath ("0"),
						        MiniJSON.jsonEncode (UpdateCurrentList (_downloadQueue.Peek ())));
						} catch {
							_error = string.Format ("Write the file fail. File name:{0}", _downloadQueue.Peek ());
							TordaRixUpdatesData.Instance.AddError (_error, TordaRixUpdatesData.ErrorCode.WriteDataToStorageFail);
							Debug.LogWarning (_error);
							this.EndAndNextTask ();
							return;
						}

						
						_downloadQueue.Dequeue ();
						
					} else {
						
						// With ResendTime 3, failures raise the counter 0→1→2→3 and the fourth
						// failure reports the error, giving four attempts per file. The counter
						// resets after each success.
						if (tempResendTime >= TordaRixUpdatesData.Instance.ResendTime) {

							_error = string.Format ("Request Asset {0}({1}) fail.", _downloadQueue.Peek (), TordaRixUpdatesData.Instance.NodeType);
							TordaRixUpdatesData.Instance.AddError (_error, TordaRixUpdatesData.ErrorCode.RequestFileFail);
							Debug.LogWarning (_error);
							// The failed file is removed and the task ends without requesting the
							// rest of the queue.
							_downloadQueue.Dequeue ();
							this.EndAndNextTask ();
							return;
						}
						
						tempResendTime += 1;
					}
					
					TordaRixUpdatesData.Instance.ProgressInfo.FileName = string.Empty;
					TordaRixUpdatesData.Instance.ProgressInfo.FileSize = 0;
					TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = null;
                    
					if (_downloadQueue.Count > 0) {
						
						_httpHlper = null;
						// After a failure the head of the queue is unchanged, so this resends the
						// same file with a new helper.
						_httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset (_downloadQueue.Peek ());
						_httpHlper.Send (_response);
						
						TordaRixUpdatesData.Instance.ProgressInfo.FileSize = _downloadList [_downloadQueue.Peek ()];
						TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = _httpHlper;
						// Only the part after the last '/' is shown, so "data/ui/icon.png" gives
						// "icon.png". A name without '/' is kept whole.
						TordaRixUpdatesData.Instance.ProgressInfo.FileName = _downloadQueue.Peek ().Substring (_downloadQueue.Peek ().LastIndexOf ('/') + 1);
					} else {						

						_httpHlper = null;
						this.EndAndNextTask ();
					}
					
					return;
				};
								
				_httpHlper.Send (_response);
				
				TordaRixUpdatesData.Instance.ProgressInfo.FileSize = _downloadList [_downloadQueue.Peek ()];
				TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = _httpHlper;
				TordaRixUpdatesData.Instance.ProgressInfo.FileName = _downloadQueue.Peek ().Substring (_downloadQueue.Peek ().LastIndexOf ('/') + 1);
				TordaRixUpdatesData.Instance.ProgressInfo.TotalSize = _totalSize;
				TordaRixUpdatesData.Instance.ProgressInfo.TotalCount = TordaRixUpdatesData.Instance.DownloadList.Count;
				TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalSize = _nodeTotalSize;
				TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalCount = TordaRixUpdatesData.Instance.DestList.Count;
				// Speed holds the Time.time at which downloading began. EndAndNextTask sets it
				// back to 0.
				TordaRixUpdatesData.Instance.ProgressInfo.Speed = Time.time;

				this.isCheckTimeOut = true;
				TeldatiaThread.Start(this.CheckTimeOut ());

				
			} else {
				this.NextTask ();
			}
			
		} else {
			this.NextTask ();
		}
	}

	/// <summary>
	/// Every Timeout seconds, compares the current file name and progress with those from the
	/// previous pass. If neither has changed, it disposes the active helper; otherwise it stores
	/// the new values. With Timeout 10, a file whose progress does not move between passes is
	/// disposed at the next pass. Exceptions, such as from a null FileHttpHelper, are logged and
	/// the loop continues until isCheckTimeOut is false.
	/// </summary>
	private IEnumerator CheckTimeOut ()
	{
		while (this.isCheckTimeOut) {
			Debug.Log ("isCheckTimeOut:" + TordaRixUpdatesData.Instance.Timeout);
			Debug.Log(string.Format("{0}, {1}", tempFileName, TordaRixUpdatesData.Instance.ProgressInfo.FileName));
			Debug.Log (string.Format("{0}, {1}", tempProgress, TordaRixUpdatesData.Instance.ProgressInfo.FileProgress));
			
			try {
				if (tempFileName == TordaRixUpdatesData.Instance.ProgressInfo.FileName && tempProgress == TordaRixUpdatesData.Instance.ProgressInfo.FileProgress) {
					TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper.Dispose();
				} else {
					tempFileName = TordaRixUpdatesData.Instance.ProgressInfo.FileName;
					tempProgress = TordaRixUpdatesData.Instance.ProgressInfo.FileProgress;
				}
			} catch (SystemException se) {
				Debug.LogWarning(se);
			}
			
			yield return new WaitForSeconds (TordaRixUpdatesData.Instance.Timeout);
		}
		
		Debug.LogWarning ("CheckTimeOut() End");
	}

	/// <summary>
	/// Resolves the root and the path to full paths and requires the path to start with the root
	/// plus a trailing separator, so a root of /data/root rejects /data/rootX/a.bin. An empty root
	/// means the current directory, and an empty path returns false. The match is ordinal, so it is
	/// case-sensitive.
	/// </summary>
	private static bool IsInsideLocalRoot (string iFilePath)
	{
		string _root = TordaRixUpdatesConfig.MergeLocalFilePath (string.Empty);
		string _rootFull = Path.GetFullPath (string.IsNullOrEmpty (_root) ? "." : _root);
		if (!_rootFull.EndsWith (Path.DirectorySeparatorChar.ToString ()) && !_rootFull.EndsWith (Path.AltDirectorySeparatorChar.ToString ())) {
			_rootFull += Path.DirectorySeparatorChar;
		}
		if (string.IsNullOrEmpty (iFilePath)) {
			return false;
		}
		string _fileFull = Path.GetFullPath (iFilePath);
		return _fileFull.StartsWith (_rootFull, StringComparison.Ordinal);
	}

    /// <summary>
    /// Copies the DestList entry for the file into the shared CurrentList, creating the list if it
    /// is null, and returns that same instance for encoding.
    /// </summary>
    private Hashtable UpdateCurrentList (string iFileName)
    {
        //若目前目錄為 null, 則宣告新的目錄
        if (TordaRixUpdatesData.Instance.CurrentList == null) {
            TordaRixUpdatesData.Instance.CurrentList = new Hashtable ();
        }

        var _currentList = TordaRixUpdatesData.Instance.CurrentList;
		var _destList = TordaRixUpdatesData.Instance.DestList;
		
		if (_currentList.ContainsKey(iFileName)) {
			_currentList[iFileName] = _destList[iFileName];
		} else {
			_currentList.Add(iFileName, _destList[iFileName]);
		}
		
		return _currentList;
    }

	/// <summary>
	/// 結束此線呈, 並進入下一個線呈.
	/// </summary>
	private void EndAndNextTask ()
	{
		// Lets the CheckTimeOut loop end at its next wake.
		this.isCheckTimeOut = false;
		TordaRixUpdatesData.Instance.ProgressInfo.Speed = 0f;
		
		this.NextTask ();		
	}
}
