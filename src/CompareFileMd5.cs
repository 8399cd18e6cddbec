/*
 * Builds the download and delete lists by comparing the new node list (DestList) with the locally
 * stored one (CurrentList). Both are Hashtables whose values are ArrayLists holding a size at
 * index 0 and a hash string at index 1. Entries with empty keys are removed from their source
 * list, and keys that resolve outside the local folder are skipped. Results are stored on the
 * shared data only when they are non-empty, so a pass with nothing to do leaves DownloadList and
 * DeleteList unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;


/// <summary>
/// 比較Md5
/// </summary>
public class CompareFileMd5 : TordaRixUpdatesTask
{
	public CompareFileMd5(TordaRixUpdatesTask iNextTask) : base (iNextTask){}

    
	protected override void Work()
	{
		if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
		{
			this.Stop();
			return;
		}

		if (TordaRixUpdatesData.Instance.DestList != null)
		{
			Dictionary<string, uint> dUpdate = new Dictionary<string, uint>();
			List<string> dDelete = new List<string>();

			if (TordaRixUpdatesData.Instance.CurrentList == null)	// 沒有舊檔案，全部都要下載
			{
				// The loop iterates over a copy so that bad keys can be removed from the live list
				// without breaking the enumerator.
				foreach(DictionaryEntry item in new Hashtable(TordaRixUpdatesData.Instance.DestList))
				{
					if (string.IsNullOrEmpty(item.Key as string))
					{
						Debug.LogWarning(string.Format("There is a illegal key({0}) in latest NodeList.", item.Key));
						TordaRixUpdatesData.Instance.DestList.Remove(item.Key);
						continue;
					}

					if (!IsInsideLocalFolder((string) item.Key))
					{
						Debug.LogWarning(string.Format("There is a illegal key({0}) in latest NodeList.", item.Key));
						continue;
					}

					if (dUpdate.ContainsKey(((string) item.Key)))
					{
						Debug.LogWarning(string.Format("There is a same key({0}) in latest NodeList.", item.Key));
						continue;
					}

					// A value that is not an ArrayList counts as size 0. An ArrayList whose first
					// item is not a boxed double throws on the unboxing cast.
					uint tmp = item.Value is ArrayList ? (uint) (double) (((ArrayList) item.Value)[0]) : 0;
					dUpdate.Add((string) item.Key, tmp);
				}
			}
			else		// 需要檢查更新檔案，並刪除不存在的檔案
			{
				#region 找出刪除清單
				// Every valid current key starts as a deletion candidate, and the next loop takes
				// back each key that also appears in the new list.
				foreach(DictionaryEntry item in new Hashtable(TordaRixUpdatesData.Instance.CurrentList))
				{
					if (string.IsNullOrEmpty(item.Key as string))
					{
						Debug.LogWarning(string.Format("There is a illegal key({0}) in current NodeList.", item.Key));
						TordaRixUpdatesData.Instance.CurrentList.Remove(item.Key);
						continue;
					}

					if (!IsInsideLocalFolder((string) item.Key))
					{
						Debug.LogWarning(string.Format("There is a illegal key({0}) in current NodeList.", item.Key));
						continue;
					}

					if (dDelete.Contains(((string) item.Key)))
					{
						Debug.LogWarning(string.Format("There is a same key({0}) in current NodeList.", item.Key));
						continue;
					}

					dDelete.Add((string) item.Key);
				}
				#endregion
				#region 找出更新清單
				foreach(DictionaryEntry item2 in new Hashtable(TordaRixUpdatesData.Instance.DestList))
				{
					if (string.IsNullOrEmpty(item2.Key as string))
					{
						Debug.LogWarning(string.Format("There is a illegal key({0}) in latest NodeList.", item2.Key));
						TordaRixUpdatesData.Instance.DestList.Remove(item2.Key);
						continue;
					}

					if (!IsInsideLocalFolder((string) item2.Key))
					{
						Debug.LogWarning(string.Format("There is a illegal key({0}) in latest NodeList.", item2.Key));
						continue;
					}

					if (dUpdate.ContainsKey(((string) item2.Key)))
					{
						Debug.LogWarning(string.Format("There is a same key({0}) in latest NodeList.", item2.Key));
						continue;
					}
					// A file in both lists is skipped only when the hash strings match. For
					// example, current {a:[10,"x"], b:[5,"y"]} and new {a:[10,"x"], c:[7,"z"]}
					// give downloads {c:7} and deletions [b].
					if (dDelete.Contains(((string) item2.Key)))
					{
						dDelete.Remove((string) item2.Key);
						if (((string) ((ArrayList) TordaRixUpdatesData.Instance.CurrentList[item2.Key])[1]) 
						    == ((string) ((ArrayList) item2.Value)[1]))
							continue;
					}

					uint tmp = item2.Value is ArrayList ? (uint) (double) (((ArrayList) item2.Value)[0]) : 0;
					dUpdate.Add((string) item2.Key, tmp);
				}
				#endregion
			}
			if (dUpdate.Count > 0)
				TordaRixUpdatesData.Instance.DownloadList = dUpdate;
			if (dDelete.Count > 0)
				TordaRixUpdatesData.Instance.DeleteList = dDelete;
		}
		this.NextTask();
	}

	/// <summary>
	/// 確認檔案路徑位於本地資料夾內
	/// </summary>
	private static bool IsInsideLocalFolder(string iName)
	{
		// Any exception during path resolution counts as outside the folder.
		try
		{
			string root = TordaRixUpdatesConfig.MergeLocalFilePath(string.Empty);
			// The root is made absolute with exactly one trailing separator, so a sibling such as
			// "cache2" does not pass as inside "cache". An empty root means the working directory.
			string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root)
				.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
				+ System.IO.Path.DirectorySeparatorChar;
			string fullPath = System.IO.Path.GetFullPath(TordaRixUpdatesConfig.MergeLocalFilePath(iName));
			// With a root of /app/cache the prefix is "/app/cache/", so a name that resolves to
			// /app/x fails this ordinal test.
			return fullPath.StartsWith(basePath, StringComparison.Ordinal);
		}
		catch
		{
			return false;
		}
	}
}
