/*
 * When an update is still needed, fetches the locally stored node list and parses it as JSON into
 * CurrentList. Otherwise the task passes straight on.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 載入本地節點檔案
/// </summary>
public class LoadLocalNodeList : TordaRixUpdatesTask
{
	public LoadLocalNodeList(TordaRixUpdatesTask iNextTask) : base (iNextTask) {}

	protected override void Work()
	{
		if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
		{
			this.Stop();
			return;
		}

		if (TordaRixUpdatesData.Instance.IsNeedUpdate)
		{
			TeldatiaWWW _httpHelper = TordaRixUpdatesConfig.Instance.PostLoadLocalNodeList("0");
			System.Action onSend = delegate() {
				// Empty text leaves CurrentList as it was, and JSON that is not an object sets it
				// to null. The chain continues only from this callback, after the response
				// arrives.
				if (_httpHelper.text == string.Empty)
					Debug.Log(string.Format("Load the local NodeList(NodeID:{0}) fail.", TordaRixUpdatesData.Instance.NodeId));
				else
					TordaRixUpdatesData.Instance.CurrentList = MiniJSON.jsonDecode(_httpHelper.text) as Hashtable;
				
				this.NextTask();
			};
			
			_httpHelper.Send(onSend);
		}
		else
			this.NextTask();
	}
}
