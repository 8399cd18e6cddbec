/*
 * Fetches the node's file list from the server into DestList when an MD5 is known and an update is
 * needed; otherwise it moves straight to the next task. When the request is sent, NextTask runs
 * after the response is handled.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// <term>取得主機中的node list檔案:TordaRixUpdatesTask</term>
/// </summary>
public class RequestNodeList : TordaRixUpdatesTask 
{
	public RequestNodeList (TordaRixUpdatesTask iNextTask) 
		: base (iNextTask)
	{}

	protected override void Work ()
	{
		// 如果有錯誤發生則結束.
		if (!string.IsNullOrEmpty (TordaRixUpdatesData.Instance.Error)) {
			Stop ();
			return;
		}

		// NodeMd5 is empty after RequestNodeInfo fails.
		if (TordaRixUpdatesData.Instance.NodeMd5 != string.Empty && TordaRixUpdatesData.Instance.IsNeedUpdate) {
			TeldatiaWWW _httpHelper = TordaRixUpdatesConfig.Instance.PostRequestNodeList ();
			Action _response = delegate() {
				string _error = string.Empty;
				if (_httpHelper.text == string.Empty) {
					_error = string.Format("Request the NodeList(NodeID:{0},{1}) fail.", TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);
				} else {
					// DestList is null if the body is not a JSON object. RequestAndWriteNodeAssets
					// reads file sizes from DestList and copies its entries into CurrentList.
					TordaRixUpdatesData.Instance.DestList = MiniJSON.jsonDecode (_httpHelper.text) as Hashtable;
				}
				
				if (_error != string.Empty) {
					TordaRixUpdatesData.Instance.AddError(_error, TordaRixUpdatesData.ErrorCode.RequestNodeListFail);
					Debug.LogWarning(_error);
				}
				
				this.NextTask();
				
				return;
			};
			
			_httpHelper.Send (_response);
			
		} else {
			this.NextTask ();
		}
	}

}
