/*
 * Checks whether the host of the node-MD5 root URL resolves through DNS and logs the result. The
 * check runs as a coroutine started through TeldatiaThread, and the chain moves on whether or not
 * the lookup succeeds. When this task ends the chain, its Finish reports "Network error" to
 * listeners instead of null.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Net;

/// <summary>
/// 檢查軟更新伺服器是否正常
/// </summary>
public class CheckSoftUpdatesServer : TordaRixUpdatesTask
{
    #region 標準流程

    public CheckSoftUpdatesServer(TordaRixUpdatesTask iNextTask) : base(iNextTask) { }

    protected override void Work()
    {
      TeldatiaThread.Start(CheckTeldatiaServer());
    }
    #endregion

    System.Collections.IEnumerator CheckTeldatiaServer()
    {
        bool _hasInternet = true;
        float _Timeout = 0;
        string _Host = GetHostName(TordaRixUpdatesConfig.Instance.JSON_NODE_MD5_URL_ROOT);
        Ping _Ping = null;
        Debug.Log("GetHostName(TordaRixUpdatesConfig.Instance.JSON_NODE_MD5_URL_ROOT) : " + GetHostName(TordaRixUpdatesConfig.Instance.JSON_NODE_MD5_URL_ROOT));
        // Any resolution failure, including an empty address list, is caught here and only logs a
        // warning.
        try
        {
            Debug.Log("軟更新Ping:" + Dns.GetHostEntry(_Host).AddressList[0].ToString());
        }
        catch
        {
            Debug.LogWarning("軟更新Ping失敗");
            _Ping = null;
            _hasInternet = false;
        }
        yield return null;
        this.NextTask();
    }

    protected override void Finish()
    {
        if (this.OnUpdateFinish != null)
            this.OnUpdateFinish("Network error");
    }

    /// <summary>
    /// 取出檢查host
    /// </summary>
    string GetHostName(string iURL)
    {
        iURL = iURL.Replace("//", "/");
        string[] s = iURL.Split('/');
        return s[1];
    }
}
