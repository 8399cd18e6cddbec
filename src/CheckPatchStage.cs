/*
 * Runs the startup patch check while the loading page's Animator plays its InOut state: an update
 * module checks asset bundles, then the code waits a bounded time for ResourceManager before
 * loading the lobby scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Check Patch Need Update，載入_檢查Assetbundle
/// </summary>
public class CheckPatchStage : MonoBehaviour
{
    private LoadingPage _loadingPage;

    private void OnEnable()
    {
        if (_loadingPage == null)
            _loadingPage = (LoadingPage)FindObjectOfType(typeof(LoadingPage));
        Animator anim = _loadingPage.GetComponent<Animator>();
        anim.SetBool("InOut", true);
        StartCoroutine(CheckPatch(() => {
            anim.SetBool("InOut", false);
            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("LobbyStage.scene", true, null);
        }));
    }

    private IEnumerator CheckPatch(Action finishEvent)
    {
        Debug.Log("檢查AssetBundles版本狀態..");
        var updateModule = gameObject.GetComponent<TordaRixUpdatesModule>();
        var _progressInfo = TordaRixUpdates.Instance.ProgressInfo;
        if (updateModule == null)
            updateModule = gameObject.AddComponent<TordaRixUpdatesModule>();

        var waiting = true;
        // Only completion is used; the lobby loads whether or not success is true.
        updateModule.CheckUpdate((success) => {
            waiting = false;
        });

        // Starts at the total size, then each half-second poll replaces it with the current size
        // until the check ends.
        _loadingPage.downloadSize = _progressInfo.TotalSize;
        while (waiting)
        {
            _loadingPage.downloadSize = _progressInfo.CurrentSize;
            yield return new WaitForSeconds(0.5f);
        }
        Debug.Log("完成AssetBundles版本狀態確認 !");

        var count = 5; // 因為ResourceManager是Queue，沒完成會卡住，所以加上清除
        Debug.Log("等待ResourceManger初始化");
        // With count 5 and one-second waits, this gives up after about five seconds and goes on
        // even if IsReady is still false.
        while (!MonoSingleton<ResourceManager>.Instance.IsReady)
        {
            Debug.Log("初始化中..");
            yield return new WaitForSeconds(1);
            count--;
            if (count <= 0) break;
        }
        Debug.Log("ResourceManger初始完成");

        if (finishEvent != null)
            finishEvent.Invoke();
    }
}
