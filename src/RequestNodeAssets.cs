/*
 * Downloads each file in DownloadList in turn and records progress, but does not save the data or
 * change CurrentList. Work queues the names, sends the first request and starts a watchdog
 * coroutine. A response delegate that refers to itself then handles each result and sends the next
 * request. Failed requests are resent up to ResendTime times before an error is recorded and the
 * task ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// <term>下載封包資料檔案並存檔:TordaRixUpdatesTask</term>
/// <description>
///   <list type="">
///     <item><term>若下載過程中有網路中斷，則不變動CurrentList以供下次下載</term></item>
///   </list>
/// </description>
/// </summary>
public class RequestNodeAssets : TordaRixUpdatesTask
{
	/// <summary>
	/// 暫存測試用的檔名.
	/// </summary>
	private string tempFileName = string.Empty;
	/// <summary>
	/// 暫存測試用的進度.
	/// </summary>
	private float tempProgress = 0f;
	/// <summary>
	/// 標示檢測逾時.
	/// </summary>
	private bool isCheckTimeOut = false;

	public RequestNodeAssets (TordaRixUpdatesTask iNextTask) 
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
			
			// 計算更新下來的總大小.
			uint _totalSize = 0;
			foreach (KeyValuePair<string,uint> entry in _downloadList)
			{
				_downloadQueue.Enqueue(entry.Key);
				_totalSize += entry.Value;
			}
			

			if (_downloadQueue.Count > 0) {
				
				TeldatiaWWW _httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset(_downloadQueue.Peek());
				int tempResendTime = 0;
				
				Action _response = null;
				_response = delegate()
				{
					// A non-null body counts as success: the file count and byte progress grow and
					// the file leaves the queue. The bytes themselves are not kept.
					if (_httpHlper.bytes != null) {
						
						tempResendTime = 0;
						TordaRixUpdatesData.Instance.ProgressInfo.CurrentCount += 1;
						TordaRixUpdatesData.Instance.ProgressInfo.DestSize += _downloadList[_downloadQueue.Peek()];
						
						_downloadQueue.Dequeue ();
						
					} else {
						
						// With ResendTime 2, failures move the counter 0→1→2 and the third failure
						// ends the task, giving three attempts per file. The counter resets after
						// each success.
						if (tempResendTime >= TordaRixUpdatesData.Instance.ResendTime) {
							
							_error = string.Format("Request Asset {0}({1}) fail.", _downloadQueue.Peek(), TordaRixUpdatesData.Instance.NodeType);
							TordaRixUpdatesData.Instance.AddError(_error, TordaRixUpdatesData.ErrorCode.RequestFileFail);
							Debug.LogWarning(_error);
							// The failed file is dropped and the remaining files are not
							// requested.
							_downloadQueue.Dequeue();
							this.EndAndNextTask();
							return;
						}
						
						tempResendTime += 1;
					}
					
						
					TordaRixUpdatesData.Instance.ProgressInfo.FileName = string.Empty;
					TordaRixUpdatesData.Instance.ProgressInfo.FileSize = 0;
					TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = null;



					if (_downloadQueue.Count > 0) {

						// After a failure the head of the queue is unchanged, so this resends the
						// same file.
						_httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset(_downloadQueue.Peek());
						_httpHlper.Send(_response);

						TordaRixUpdatesData.Instance.ProgressInfo.FileSize = _downloadList[_downloadQueue.Peek()];
						TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = _httpHlper;
						// Only the text after the last '/' is shown, so "a/b/c.bin" gives "c.bin".
						TordaRixUpdatesData.Instance.ProgressInfo.FileName = _downloadQueue.Peek().Substring(_downloadQueue.Peek().LastIndexOf('/') + 1);

					} else {
						
						this.EndAndNextTask ();
					}


				};


				_httpHlper.Send (_response);
				
				TordaRixUpdatesData.Instance.ProgressInfo.FileSize = _downloadList[_downloadQueue.Peek()];
				TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = _httpHlper;
				TordaRixUpdatesData.Instance.ProgressInfo.FileName = _downloadQueue.Peek().Substring(_downloadQueue.Peek().LastIndexOf('/') + 1);
				TordaRixUpdatesData.Instance.ProgressInfo.TotalSize = _totalSize;
				TordaRixUpdatesData.Instance.ProgressInfo.TotalCount = TordaRixUpdatesData.Instance.DownloadList.Count;
				// The node totals here equal the download totals, because DestList is not read.
				TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalSize = _totalSize;
				TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalCount = TordaRixUpdatesData.Instance.DownloadList.Count;
				TordaRixUpdatesData.Instance.ProgressInfo.Speed = Time.time;
				
				this.isCheckTimeOut = true;
				TeldatiaThread.Start(this.CheckTimeOut());
				
			} else {
				this.NextTask();
			}
			
		} else {
			this.NextTask();
		}
	}
	
	/// <summary>
	/// If the file name and progress are unchanged since the pass Timeout seconds earlier, the
	/// active helper is disposed. Exceptions are logged and the loop goes on while isCheckTimeOut
	/// is true.
	/// </summary>
	private IEnumerator CheckTimeOut ()
	{
		while (this.isCheckTimeOut) {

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
	}
	
	/// <summary>
	/// 結束此線呈, 並進入下一個線呈.
	/// </summary>
	private void EndAndNextTask ()
	{

		// Lets the watchdog loop end at its next wake and resets Speed, which Work set to
		// Time.time.
		this.isCheckTimeOut = false;
		TordaRixUpdatesData.Instance.ProgressInfo.Speed = 0f;

		this.NextTask ();		
	}

}
