/*
 * Unity component that drives the soft update. It creates the updater in Awake, then handles one
 * node at a time through a coroutine that calls into TordaRixUpdates and polls IsWorking every
 * frame until the work ends. Node ids come either from GameInitializer's setting or from a queue
 * that UpdateList refills from "AssetNodeList.txt". CheckUpdate updates queued nodes in order,
 * while CheckIsRequireUpdate walks the queue with the _nodeNum cursor and stops at the first true
 * result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TordaRixUpdatesModule : MonoBehaviour
{
    const int update_node_id = 4;

    /// <summary>
    /// 伺服器路徑
    /// </summary>
    [SerializeField]
    string _patchURL = "http://softupdate.example/production/files/node/";
    readonly NodeType _nodeType = NodeType.Regist;


    /// <summary>
    /// 根節點,需設定為最小版本檔
    /// </summary>
    int _nodeNum = 0;

    /// <summary>
    /// 從此節點向下更新
    /// </summary>
    int UPDATE_NODE_ID { get { return GameInitializer.Instance.softUpdateNodeID; } }

    Queue<string> _updateQueue = new Queue<string>();

	void Awake ()
    {
        TeldatiaThread.InitTeldatiaThread();
        TordaRixUpdates.CreateInstance(_patchURL);
	}
    public void CheckUpdate(Action<bool> finishEvent)
    {
        CheckUpdate(UPDATE_NODE_ID,finishEvent);
    }
    /// <summary>
    /// 檢查是否需要更新
    /// </summary>
    public void CheckUpdate(int nodeID, Action<bool> finishEvent)
    {
        // Clears codes left from an earlier run, because the data Init leaves this list alone.
        TordaRixUpdatesData.Instance.errorCodeList.Clear();

        _updateQueue.Clear();
        // A negative id falls back to the configured start node.
        _updateQueue.Enqueue(nodeID < 0 ? UPDATE_NODE_ID.ToString() : nodeID.ToString());
        UpdateAllNode(_updateQueue, finishEvent);
    }

    void Update()
    {

    }

    /// <summary>
    /// 更新節點清單
    /// </summary>
    public void UpdateList(Action<bool> finishEvent = null)
    {
        StartCoroutine(
               UpdateCoroutine(UPDATE_NODE_ID.ToString(), _nodeType,
                 (iRes) =>
                 {
                     if (iRes)
                     {
                         TordaRixUpdates.Instance.LoadTextAsset("AssetNodeList.txt",
                            (text) =>
                            {
                                Debug.LogWarning(text);
                                // The text is a ';'-separated list of ids, so "4;5;6" queues three
                                // nodes. It replaces the queue rather than appending to it.
                                string[] nodes = text.Split(';');
                                _updateQueue = new Queue<string>();
                                foreach (var v in nodes)
                                {
                                    _updateQueue.Enqueue(v);
                                }
                            }, UPDATE_NODE_ID.ToString(), _nodeType);
                     }
                     else
                         Debug.LogWarning("節點清單更新失敗");
                     // finishEvent is called here, outside the text callback.
                     if (finishEvent != null)
                         finishEvent(iRes);
                 })
            );
    }


    /// <summary>
    /// 節點重新計數至0
    /// </summary>
    public void ReSetNodeNum()
    {
        _nodeNum = 0;
    }

    /// <summary>
    /// 檢查節點以此節點向下更新
    /// </summary>
    public void CheckIsRequireUpdate(Action<bool> finishEvent)
    {
        // The snapshot is taken fresh on each call, and _nodeNum must be below its length or the
        // indexing below throws.
        string[] tempNodes = _updateQueue.ToArray();
        StartCoroutine(
                CheckIsRequireCoroutine(
                    (iRes) =>
                    {
                        Debug.Log("IRES : " + iRes);
                        ///是否有更新完成,如果有回傳更新true
                        if (iRes)
                        {
                            finishEvent(iRes);
                        }
                        ///反之遞迴求完全完整updateQueue節點 
                        else
                        {
                            Debug.Log("nodeNum : " + _nodeNum + " : " + tempNodes.Length);
                            // The coroutine has already advanced _nodeNum, so this asks whether
                            // another node remains: with 3 nodes, after the third check _nodeNum
                            // is 3 and the false result is passed out.
                            if (_nodeNum < tempNodes.Length)
                            {
                                CheckIsRequireUpdate(finishEvent);
                            }
                            else
                            {
                                finishEvent(iRes);
                            }
                        }
                    }
                    , tempNodes[_nodeNum])
                );

    }
    /// <summary>
    /// 檢查是夠需要更新內容
    /// </summary>
    System.Collections.IEnumerator CheckIsRequireCoroutine(Action<bool> finishEvent, string nodeID)
    {
        // The result lambda is handed to CheckPatch, and _nodeNum advances as soon as that call
        // returns.
        TordaRixUpdates.Instance.CheckPatch(nodeID, _nodeType, finishEvent, 3, 30);
        _nodeNum += 1;
        //Wait unitl update work finish.
        while (TordaRixUpdates.Instance.IsWorking)
            yield return null;
    }

    /// <summary>
    /// 更新所有節點
    /// </summary>
    void UpdateAllNode(Queue<string> nodeQueue, Action<bool> finishEvent = null)
    {
        // A null or empty queue only logs a warning, and finishEvent is not called.
        if (nodeQueue == null || nodeQueue.Count <= 0)
        {
            Debug.LogWarning("更新清單為空,無法更新下載內容");
            return;
        }
        string nodeName = nodeQueue.Dequeue();
        StartCoroutine(
            UpdateCoroutine(nodeName, _nodeType,
            (iRes) =>
            {
                if (iRes)
                    Debug.Log("下載點:{" + nodeName + "}更新完成");
                else
                    Debug.LogWarning(string.Format("下載點:{0} 更新失敗", nodeName));
                // Only the last node's result reaches finishEvent; earlier failures are only
                // logged.
                if (nodeQueue.Count == 0)
                {
                    if (finishEvent != null)
                    {
                        finishEvent(iRes);
                    }
                }
                else
                {
                    UpdateAllNode(nodeQueue, finishEvent);
                }

            })
        );
    }

    /// <summary>
    /// 更新入口
    /// </summary>
    System.Collections.IEnumerator UpdateCoroutine(string nodeID, NodeType nodeType, Action<bool> finishEvent)
    {
        // Uses 3 resends and a 30 second timeout. The callback slot is null because the result is
        // read from IsSuccess after polling.
        TordaRixUpdates.Instance.UpdateNode(nodeID, nodeType, 3, 30, null);
        //Wait unitl update work finish.
        while (TordaRixUpdates.Instance.IsWorking)
            yield return null;

        if (finishEvent != null)
            finishEvent(TordaRixUpdates.Instance.IsSuccess);
    }

    /// <summary>
    /// 檢查本地暫存資料夾是否有遺漏檔案
    /// </summary>
    public void CheckDownloadSize(string nodeID, NodeType nodeType, Action<bool> finishEvent)
    {
        // Passes through with the same 3 resends and 30 second timeout.
        TordaRixUpdates.Instance.CheckDownloadSize(nodeID, nodeType, finishEvent, 3, 30);

    }

}
