/*
 * Compares the node MD5 from the server with the one saved on the device. IsNeedUpdate is cleared
 * only when both are present and equal. In every other case the flag keeps its value, and when the
 * server value is non-empty the task logs that newer assets exist. The task always continues to
 * the next one unless an error is already recorded.
 */
using UnityEngine;


/// <summary>
/// 比較節點Md5
/// </summary>
public class CompareNodeMd5 : TordaRixUpdatesTask
{
	public CompareNodeMd5(TordaRixUpdatesTask iNextTask) : base(iNextTask) {}

	protected override void Work()
	{
		if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
		{
			this.Stop();
			return;
		}

        if (TordaRixUpdatesData.Instance.NodeMd5 != string.Empty)
        {
            if (TordaRixUpdatesData.Instance.HasLocalNodeMd5())
            {
                if (TordaRixUpdatesData.Instance.NodeMd5 == TordaRixUpdatesData.Instance.GetNodeMd5())
                    TordaRixUpdatesData.Instance.IsNeedUpdate = false;
                else
                    Debug.Log(this.FormatNodeMsg("The NodeID:{0}({1}) Has Latest Node Assets."));
            }
            else
                Debug.Log(this.FormatNodeMsg("The NodeID:{0}({1}) Has Latest Node Assets."));
        }

		this.NextTask();
	}

	/// <summary>
	/// 格式化節點訊息
	/// </summary>
	/// <param name="iMessage"></param>
	string FormatNodeMsg(string iMessage)
	{
		return string.Format(iMessage, TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);
	}
}
