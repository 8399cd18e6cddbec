/*
 * Update chain step that stops on a recorded error. Otherwise, when an update is needed and a node
 * MD5 exists, it writes the destination list as JSON to local list "0", saves the MD5 and
 * continues.
 */
using UnityEngine;

public class WriteNodeListAndMd5 : TordaRixUpdatesTask
{
    #region STATIC
    #endregion STATIC
    #region VARIABLE
    #endregion VARIABLE
    #region PROPERTY
    #endregion PROPERTY
    #region PUBLIC METHOD
    public WriteNodeListAndMd5(TordaRixUpdatesTask iNextTask) : base(iNextTask) { }
    #endregion PUBLIC METHOD
    #region PRIVATE METHOD

    protected override void Work()
    {
        // Stop ends the chain here, so nothing is written and NextTask is never reached.
        if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
        {
            Stop();
            return;
        }
        if (TordaRixUpdatesData.Instance.NodeMd5 != string.Empty && TordaRixUpdatesData.Instance.IsNeedUpdate)
        {
            SoftUpdatesWriter Writer = new SoftUpdatesWriter();
            Writer.WriteToFile(TordaRixUpdatesConfig.Instance.MergeLocalListPath("0"), MiniJSON.jsonEncode(TordaRixUpdatesData.Instance.DestList));
            TordaRixUpdatesData.Instance.SaveNodeMd5();
        }

        NextTask();
    }
    #endregion PRIVATE METHOD
}
