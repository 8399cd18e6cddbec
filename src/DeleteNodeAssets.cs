/*
 * Deletes each file named on the shared delete list from the local folder, then continues the
 * chain.
 */
using UnityEngine;



/// <summary>
/// 刪除節點上的檔案
/// </summary>
public class DeleteNodeAssets : TordaRixUpdatesTask
{
	public DeleteNodeAssets(TordaRixUpdatesTask iNextTask) : base(iNextTask) {}

	protected override void Work()
	{
		if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
		{
			this.Stop();
			return;
		}

		if (TordaRixUpdatesData.Instance.DeleteList != null && TordaRixUpdatesData.Instance.DeleteList.Count > 0)
		{
			Debug.Log("Has delete assets.");
			SoftUpdatesWriter deleter = null;
			foreach (string item in TordaRixUpdatesData.Instance.DeleteList)
			{
				// A failure on one file is logged and the loop goes on, so a single file that
				// cannot be deleted does not halt the update.
				try
				{
					deleter = new SoftUpdatesWriter();
					deleter.DeleteFile(TordaRixUpdatesConfig.MergeLocalFilePath(item));
				}
				catch
				{
					Debug.LogWarning(string.Format("Delete {0} fail.", item));
				}
			}
		}
		this.NextTask();
	}
}
