/*
 * Asks the server for the node's MD5, node URL root and file URL root for the current NodeId and
 * NodeType, and stores them in TordaRixUpdatesData. The response handler also takes the list file
 * name from the node URL root. It calls NextTask whether or not the request succeeded. Each task
 * shown here begins by checking Error and calls Stop when Error is set.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// <term>取得主機中的md5:TordaRixUpdatesTask</term>
/// </summary>
public class RequestNodeInfo : TordaRixUpdatesTask
{
	public RequestNodeInfo (TordaRixUpdatesTask iNextTask) 
		: base (iNextTask)
	{}
	
	protected override void Work ()
	{
		// 如果有錯誤發生則結束.
		if (!string.IsNullOrEmpty (TordaRixUpdatesData.Instance.Error)) {
			Stop ();
			return;
		}

		TeldatiaWWW httpHelper = TordaRixUpdatesConfig.Instance.PostRequestNodeMd5AndFileUrlRoot(TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);

		httpHelper.Send(delegate(){

			string _error = string.Empty;

			// An empty body counts as a failed request; any other body is decoded as a JSON
			// object.
			if (httpHelper.text == string.Empty){
				_error = this.FormatNodeMd5Msg("Request NodeMd5(NodeID:{0},{1}) fail.");
			}else{
                Debug.Log("RequestNodeMd5: " + httpHelper.text);

				Hashtable _hashNodeMd5 = MiniJSON.jsonDecode(httpHelper.text) as Hashtable;
				TordaRixUpdatesData.Instance.NodeMd5 = _hashNodeMd5[TordaRixUpdatesConfig.Instance.JSON_NODE_MD5] as string;
                TordaRixUpdatesData.Instance.NodeUrlRoot = _hashNodeMd5[TordaRixUpdatesConfig.Instance.JSON_NODE_URL_ROOT] as string;
				TordaRixUpdatesData.Instance.FileUrlRoot = _hashNodeMd5[TordaRixUpdatesConfig.Instance.JSON_FILE_URL_ROOT] as string;

                // Picks out a run of non-'/' characters ending in txt, so ".../nodes/list_a.txt"
                // gives "list_a.txt". The loop keeps the last match, and with no match
                // NodeListFileName is left as it was.
                Regex theReg = new Regex(@"(?<file>[^/]+.txt)", RegexOptions.IgnoreCase);
                MatchCollection theMatches = theReg.Matches(TordaRixUpdatesData.Instance.NodeUrlRoot);

                foreach (Match the_Match in theMatches)
                {
                    TordaRixUpdatesData.Instance.NodeListFileName = the_Match.Value;
                }                              

				// The response is invalid if any of the three values is an empty string.
				if(TordaRixUpdatesData.Instance.NodeMd5 == string.Empty 
                    || TordaRixUpdatesData.Instance.NodeUrlRoot == string.Empty
					|| TordaRixUpdatesData.Instance.FileUrlRoot == string.Empty)
				{
					_error = FormatNodeMd5Msg("Response of request NodeMd5(NodeID:{0},{1}) is illegal.");
				}
			}
			
			if(_error != string.Empty){
				TordaRixUpdatesData.Instance.AddError(_error, TordaRixUpdatesData.ErrorCode.RequestNodeMD5Fail);
				Debug.LogWarning(_error);
                // Clearing NodeMd5 also makes RequestNodeList skip its request.
                TordaRixUpdatesData.Instance.NodeMd5 = string.Empty;
				TordaRixUpdatesData.Instance.FileUrlRoot = string.Empty;
            }
            
            this.NextTask();

            return;
		});
	}

	private string FormatNodeMd5Msg(string iMessage)
	{
		return string.Format(iMessage, TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);
	}
}
