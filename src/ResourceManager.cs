/*
 * Loads game assets from AssetBundle files in a storage folder, and falls back to Unity's
 * Resources folder whenever that route fails. Initial lists the files on disk, loads the
 * "AssetBundles" manifest bundle and deserializes an "AssetMapping" table that maps lower-case
 * asset paths to bundle names; the bit flags in State record which of these steps worked. Each
 * load normalizes the name through CheckRelativePath, looks up its bundle, loads that bundle and
 * the manifest's dependencies (sync or as coroutines, unpacking a matching ".7z" first), then
 * reads the asset from it. Loaded bundles stay cached in _bundleDict, and _loadingAssetsList marks
 * bundles in flight so overlapping requests wait or skip. Clear drops the cache and runs
 * Resources.UnloadUnusedAssets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;


public class ResourceManager : MonoSingleton<ResourceManager>
{
    /// <summary>
    /// Value in seconds that ResetReleaseTimer writes back into _releaseTimer on every load call.
    /// </summary>
    private const float RELEASE_SPAN = 15f;

    #region Enum
    /// <summary>
    /// One AssetMapping entry, which names only the bundle that holds an asset. It is marked
    /// serializable so the BinaryFormatter in Initial can rebuild the table.
    /// </summary>
    [System.Serializable]
    public class AssetInfo
    {
        public string assetBundleName;
    }

    /// <summary>
    /// Bit flags combined with |= in Initial. IsReady tests two of them independently.
    /// </summary>
    [Flags]
    public enum STATE
    {
        None = 0,
        /// <summary>
        /// Has no explicit value, so it takes 1 after None = 0. That keeps all four non-zero flags
        /// on separate bits (1, 2, 4, 8).
        /// </summary>
        Initialinig,
        AssetMappingReady = 2,
        DependencyReady = 4,

        /// <summary>
        /// Setting this does not clear the Ready bits, except where Initial assigns it outright
        /// when AssetMapping is missing.
        /// </summary>
        Failed = 8,
    }

    #endregion




    private float _releaseTimer = RELEASE_SPAN;         //自動釋出資源計時器
    private List<string> _loadingAssetsList = new List<string>();       //正在讀取的檔案

    private STATE _state = STATE.None;
    public STATE State
    {
        get { return _state; }
    }


    private OutLog _log;

    private System.IO.StreamWriter _debugWriter;
    /// <summary>
    /// Forwards to _log and does nothing while _log is null. Level 0 is used for progress, 1 for a
    /// missing file or fallback, and 2 for exceptions and a missing manifest.
    /// </summary>
    public void Log(string log, int level = 0)
    {
        if (_log == null) return;

        _log.Log(log, level, false);
    }


    public bool IsReady
    {
        // True only when both Ready bits are set, whatever else is set. A full successful Initial
        // leaves 1|4|2 = 7, which passes. A run where AssetMapping was missing leaves exactly 8,
        // which does not.
        get { return ((_state & STATE.DependencyReady) > 0 && (_state & STATE.AssetMappingReady) > 0); }
    }

    #region Private Field
    private string _assetPath = TordaRixUpdatesConfig.PATH_ASSET;                   //檔案在Storage位置

    private System.Collections.Generic.Dictionary<string, AssetBundle> _bundleDictCache = null;          //AssetBundle字典 key檔名 value AssetBundle

    private Dictionary<string, AssetInfo> _assetInfoDict = null;            //資源列表 key檔名

    private AssetBundleManifest _dependencyCache = null;                     //AssetBundle關聯文件

    private SevenZipTool _zipTool;

    /// <summary>
    /// Bare file names with no directory, filled by ReloadFileNames and kept in step by Decompress.
    /// FileExist and ZipFileExist check against these lists and never the disk.
    /// </summary>
    List<string> _7zfilesInStorage = new List<string>();
    List<string> _filesInStorage = new List<string>();

    #endregion


    #region Private Function

    /// <summary>
    /// Created on first access, so callers never see a null cache.
    /// </summary>
    private Dictionary<string, AssetBundle> _bundleDict
    {
        get
        {
            if (_bundleDictCache == null)
            {
                _bundleDictCache = new System.Collections.Generic.Dictionary<string, AssetBundle>();
            }
            return _bundleDictCache;
        }
    }

    /// <summary>
    /// Reads the manifest out of the bundle cached under the key "AssetBundles". If that key is
    /// missing, the lookup throws, and the catch logs and returns null. Nothing is cached in that
    /// case, so the next access tries again; this matters after Clear(all) until Initial has added
    /// the bundle again.
    /// </summary>
    private AssetBundleManifest _dependency
    {
        get
        {
            if (_dependencyCache != null)
            {
                return _dependencyCache;
            }
            try
            {
                _dependencyCache = _bundleDict["AssetBundles"].LoadAsset("AssetBundleManifest") as AssetBundleManifest;
            }
            catch
            {
                Log("讀取AssetBundle相依檔錯誤", 1);
                return _dependencyCache;
            }
            return _dependencyCache;
        }
    }
    #endregion

    #region Private Function
    //重新讀取檔案名稱
    private void ReloadFileNames()
    {
        // With no storage folder, the lists keep whatever they held before.
        if (!Directory.Exists(_assetPath))
            return;

        string[] names = System.IO.Directory.GetFiles(_assetPath, "*.7z");

        _7zfilesInStorage.Clear();

        foreach (var zip in names)
        {
            _7zfilesInStorage.Add(System.IO.Path.GetFileName(zip));
        }

        names = System.IO.Directory.GetFiles(_assetPath, "*.dat");

        _filesInStorage.Clear();

        foreach (var file in names)
        {
            _filesInStorage.Add(System.IO.Path.GetFileName(file));
        }

        // Only .dat files plus these two extensionless names are ever put in the list. A bundle
        // therefore counts as present only when its name is one of these forms.
        if (System.IO.File.Exists(_assetPath + "/AssetBundles"))
        {
            _filesInStorage.Add("AssetBundles");
        }
        if (System.IO.File.Exists(_assetPath + "/AssetMapping"))
        {
            _filesInStorage.Add("AssetMapping");
        }
    }
    //檔案是否存在
    private bool FileExist(string file)
    {
        // Strips the directory first, so callers can pass a full path such as _assetPath + "/" +
        // name.
        return _filesInStorage.Contains(System.IO.Path.GetFileName(file));
    }

    /// <summary>
    /// Skips duplicates, so an entry added twice by Decompress appears once.
    /// </summary>
    private void AddToFileList(string file)
    {
        if (_filesInStorage.Contains(file))
            return;

        _filesInStorage.Add(file);
    }

    private void RemoveFileList(string file)
    {
        _filesInStorage.Remove(file);
    }

    private bool ZipFileExist(string file)
    {
        return _7zfilesInStorage.Contains(System.IO.Path.GetFileName(file));
    }
    private void RemoveZipFileList(string file)
    {
        _7zfilesInStorage.Remove(file);
    }

    /// <summary>
    /// Synchronous scene load. The mapping key for a scene is only its lower-cased file name, e.g.
    /// "Scenes/Battle.unity" becomes "battle", not a CheckRelativePath form.
    /// </summary>
    private void LoadLevel(string sceneName, bool isAdditional)
    {
        sceneName = Path.GetFileNameWithoutExtension(sceneName);

        string file = sceneName.ToLower();

        // A scene not in the mapping, or no mapping at all, is loaded by name from the build
        // settings.
        if (_assetInfoDict == null || !_assetInfoDict.ContainsKey(file))
        {
            if (isAdditional)
            {
                Application.LoadLevelAdditive(sceneName);
            }
            else
            {
                Application.LoadLevel(sceneName);
            }
            return;
        }

        string assetBundleName = null;

        Debug.Log("準備讀取檔案:" + file);

        assetBundleName = _assetInfoDict[file].assetBundleName;
        // A null bundle clears the name, so the unload step after the scene loads is skipped.
        AssetBundle assetBundle = LoadAssetBundleByDependency(assetBundleName);

        if (assetBundle == null)
        {
            assetBundleName = null;
        }

        int idx = 0;
        // Checks up to 11 times in a row without yielding or waiting, then gives up and loads no
        // scene.
        while (!Application.CanStreamedLevelBeLoaded(sceneName))
        {
            Debug.Log("等待Unity載入Level list.." + sceneName);
            idx++;
            if (idx > 10)
            {
                Debug.Log("無法讀取場景 " + sceneName);
                return;
            }
        }

        if (isAdditional)
        {
            Application.LoadLevelAdditive(sceneName);
        }
        else
        {
            Application.LoadLevel(sceneName);
        }

        // Once the scene is loaded, its bundle is unloaded with false, which keeps the objects
        // already taken from it, and it leaves the cache. A later load of this scene reads the
        // file again.
        if (!string.IsNullOrEmpty(assetBundleName) && _bundleDict.ContainsKey(assetBundleName))
        {
            Log("釋放此場景Bundle檔:" + assetBundleName, 0);
            _bundleDict[assetBundleName].Unload(false);
            _bundleDict.Remove(assetBundleName);
        }
    }

    /// <summary>
    /// The wrapper lambda lets callers pass a null finishEvent.
    /// </summary>
    public Coroutine LoadLevelAsync(string level, bool isAdditional = true, Action finishEvent = null)
    {
        return StartCoroutine(LoadLevelCoroutine(level, isAdditional, () =>
                                                            {
                                                                if (finishEvent != null)
                                                                {
                                                                    finishEvent();
                                                                }
                                                            }));
    }

    /// <summary>
    /// Coroutine version of LoadLevel. The async operations are yielded so each step finishes
    /// before the next starts.
    /// </summary>
    private IEnumerator LoadLevelCoroutine(string sceneName, bool isAdditional = true, Action finishEvent = null)
    {
        sceneName = Path.GetFileNameWithoutExtension(sceneName);

        // With no mapping, the scene loads by name and finishEvent still runs.
        if (_assetInfoDict == null)
        {
            if (isAdditional)
            {
                yield return Application.LoadLevelAdditiveAsync(sceneName);
            }
            else
            {
                yield return Application.LoadLevelAsync(sceneName);
            }
            if (finishEvent != null)
            {
                finishEvent();
            }
            yield break;
        }

        string file = sceneName.ToLower();

        string assetBundleName = null;

        if (_assetInfoDict.ContainsKey(file))
        {
            Debug.Log("準備讀取檔案:" + file);

            assetBundleName = _assetInfoDict[file].assetBundleName;

            // Waits until the dependency-aware bundle load has finished. A null result clears
            // assetBundleName, so no unload happens afterwards.
            yield return LoadAssetBundleByDependencyAsyc(assetBundleName,
                (AssetBundle bundle) =>
                {
                    if (bundle == null)
                    {
                        assetBundleName = null;
                    }
                });
        }

        // Polls every 0.1 s with no limit, unlike the sync version, which gives up after 11
        // checks.
        while (!Application.CanStreamedLevelBeLoaded(sceneName))
        {
            Debug.Log("等待Unity載入Level list.." + sceneName);

            yield return new WaitForSeconds(0.1f);
        }

        if (isAdditional)
        {
            yield return Application.LoadLevelAdditiveAsync(sceneName);
        }
        else
        {
            yield return Application.LoadLevelAsync(sceneName);
        }

        // Unloads the scene's bundle only after the scene has loaded, with false so the scene's
        // objects stay alive.
        if (!string.IsNullOrEmpty(assetBundleName) &&
            _bundleDict.ContainsKey(assetBundleName))
        {
            Log("釋放此場景Bundle檔:" + assetBundleName, 0);
            _bundleDict[assetBundleName].Unload(false);
            _bundleDict.Remove(assetBundleName);
        }

        if (finishEvent != null)
        {
            finishEvent();
        }

    }

    /// <summary>
    /// Sync load. The route is: strip the extension, normalize to the mapping key, then use the
    /// cached bundle or load it with its dependencies, then LoadAsset by short name. Every miss
    /// ends in Resources.Load.
    /// </summary>
    public Object LoadAsset(string assetName)
    {
        try
        {
            ResetReleaseTimer();

            Log(string.Format("[準備讀取Asset] => {0}", assetName), 0);

            string fileExt = Path.GetExtension(assetName);

            // Replace removes every occurrence of the extension text, not only the trailing one.
            // For example, "UI/Icon.prefab" becomes "UI/Icon".
            if (!string.IsNullOrEmpty(fileExt))
            {
                assetName = assetName.Replace(fileExt, null);
            }

            if (_assetInfoDict == null)
            {
                Log("初始化失敗,讀取Resources底下檔案 : " + assetName, 1);
                Object obj = Resources.Load(assetName);
                if (obj == null)
                {
                    Log("無法讀取" + assetName, 1);
                }
                return obj;
            }

            // Turns "UI/Icon" into "assets/resources/ui/icon", the form the mapping keys use.
            assetName = CheckRelativePath(assetName, true);

            // For the Resources fallback, the "assets/" and "resources/" parts are cut out again,
            // so "assets/resources/ui/icon" becomes "ui/icon". The path stays lower case.
            if (!_assetInfoDict.ContainsKey(assetName))
            {
                assetName = assetName.Replace("assets/", null);
                assetName = assetName.Replace("resources/", null);

                Log("檔案清單沒有此檔案,嘗試讀取Resources底下檔案 : " + assetName, 1);
                Object obj = Resources.Load(assetName);

                if (obj == null)
                {
                    Log("無法讀取" + assetName, 1);
                }
                return obj;
            }

            AssetBundle bundle = null;

            // Uses the cached bundle when there is one. Otherwise it loads the bundle
            // synchronously with its dependencies.
            string bundleName = _assetInfoDict[assetName].assetBundleName;
            _bundleDict.TryGetValue(bundleName, out bundle);

            if (bundle == null)
            {
                bundle = LoadAssetBundleByDependency(bundleName);
            }

            if (bundle == null)
            {
                Log(string.Format("無法讀取AssetBundle:{0} , 嘗試讀取Resource下資源", bundleName), 0);
                var go = Resources.Load(assetName.Replace("assets/", null).Replace("resources/", null));

                if (go == null)
                {
                    Log("無法讀取" + assetName, 1);
                }

                return go;
            }

            // Inside a bundle, the asset is found by its bare name, e.g. "icon". Two assets with
            // the same file name in one bundle cannot be told apart here.
            return bundle.LoadAsset(Path.GetFileNameWithoutExtension(assetName));

        }
        catch (Exception e)
        {
            // Any exception is logged at level 2, and the method returns null instead of throwing.
            Log(e.Message, 2);
        }

        return null;
    }

    /// <summary>
    /// Same route as LoadAsset(string), except that the Resources fallbacks pass the type. The
    /// bundle is read without a type filter.
    /// </summary>
    public Object LoadAsset(string assetName, Type type)
    {
        try
        {
            ResetReleaseTimer();

            string extension = Path.GetExtension(assetName);

            if (!string.IsNullOrEmpty(extension))
            {
                assetName = assetName.Replace(extension, null);
            }

            // Unlike the bundle route, this fallback skips CheckRelativePath, so the name keeps
            // its original case and slashes.
            if (_assetInfoDict == null)
            {
                Log("ResourceManager初始化失敗,嘗試讀取Resources底下檔案 : " + assetName, 1);
                Object obj = Resources.Load(assetName, type);
                if (obj == null)
                {
                    Log("無法讀取" + assetName, 1);
                }
                return obj;
            }

            assetName = CheckRelativePath(assetName, true);

            if (!_assetInfoDict.ContainsKey(assetName))
            {
                assetName = assetName.Replace("assets/", null);
                assetName = assetName.Replace("resources/", null);

                Log("沒有此檔案,嘗試讀取Resources底下檔案 : " + assetName, 1);
                Object obj = Resources.Load(assetName, type);

                if (obj == null)
                {
                    Log("無法讀取" + assetName, 1);
                }
                return obj;
            }

            AssetBundle bundle = null;

            string bundleName = _assetInfoDict[assetName].assetBundleName;
            _bundleDict.TryGetValue(bundleName, out bundle);

            if (bundle == null)
            {
                bundle = LoadAssetBundleByDependency(bundleName);
            }

            if (bundle == null)
            {
                Log("沒有此檔案,嘗試讀取Resources底下檔案 : " + bundleName, 1);

                Object obj = Resources.Load(assetName.Replace("assets/", null).Replace("resources/", null), type);

                if (obj == null)
                {
                    Log("無法讀取" + assetName, 1);
                }
                return obj;
            }

            // The asset is loaded untyped, so a Component or interface type is resolved below from
            // the GameObject.
            Object asset = bundle.LoadAsset(Path.GetFileNameWithoutExtension(assetName));

            if (asset == null)
            {
                return null;
            }

            GameObject assetObj = asset as GameObject;
            // For a GameObject asset and a Component or interface type, this returns that
            // component on the root object. It returns null if the root lacks the component. Other
            // types get the raw asset back.
            if (type != null && assetObj != null && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
            {
                return assetObj.GetComponent(type);
            }

            return asset;


        }
        catch (Exception e)
        {
            Log(e.Message, 2);
        }

        return null;


    }

    /// <summary>
    /// 從resource讀檔
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="finishEvent"></param>
    /// <returns></returns>
    private IEnumerator LoadFromResource(string assetName, Action<Object> finishEvent, Type assetType = null)
    {
        // Without a callback, nothing is loaded at all.
        if (finishEvent == null)
            yield break;

        string ext = Path.GetExtension(assetName);
        if (!string.IsNullOrEmpty(ext))
        {
            assetName = assetName.Replace(ext, null);
        }

        ResourceRequest req = null;
        if (assetType != null)
        {
            req = Resources.LoadAsync(assetName, assetType);
        }
        else
        {
            req = Resources.LoadAsync(assetName);
        }

        yield return req;

        GameObject go = req.asset as GameObject;

        finishEvent(req.asset);
    }

    /// <summary>
    /// Casts with as, so an asset of another type comes back as null rather than throwing.
    /// </summary>
    public ClassType LoadAsset<ClassType>(string assetName) where ClassType : class
    {
        ResetReleaseTimer();

        return LoadAsset(assetName, typeof(ClassType)) as ClassType;
    }

    /// <summary>
    /// The four LoadAssetAsyc overloads start coroutines on this component. Stopping or destroying
    /// it also stops any loads that are pending.
    /// </summary>
    public Coroutine LoadAssetAsyc(string assetName, Action<Object> finishEvent, Type assetType = null)
    {
        ResetReleaseTimer();

        return StartCoroutine(LoadAssetAsycCoroutine(assetName, finishEvent, assetType));
    }

    public Coroutine LoadAssetAsyc<PARAMTYPE>(string assetName, Action<Object, PARAMTYPE> finishEvent, PARAMTYPE param, Type assetType = null)
    {
        ResetReleaseTimer();
        return StartCoroutine(LoadAssetAsycCoroutine(assetName, finishEvent, param, assetType));
    }

    /// <summary>
    /// The generic overloads only turn ASSETTYPE into the Type argument.
    /// </summary>
    public Coroutine LoadAssetAsyc<ASSETTYPE>(string assetName, Action<Object> finishEvent)
    {
        ResetReleaseTimer();

        return StartCoroutine(LoadAssetAsycCoroutine(assetName, finishEvent, typeof(ASSETTYPE)));
    }

    public Coroutine LoadAssetAsyc<ASSETTYPE, PARAMTYPE>(string assetName, Action<Object, PARAMTYPE> finishEvent, PARAMTYPE param)
    {
        ResetReleaseTimer();
        return StartCoroutine(LoadAssetAsycCoroutine(assetName, finishEvent, param, typeof(ASSETTYPE)));
    }

    /// <summary>
    /// Async path. The flow is: normalize the name, then use Resources if it is unmapped, else use
    /// the cached bundle, else load the bundle with its dependencies, then use Resources if that
    /// fails.
    /// </summary>
    private IEnumerator LoadAssetAsycCoroutine(string assetName, Action<Object> finishEvent = null, Type assetType = null)
    {
        ResetReleaseTimer();

        string extensionName = Path.GetExtension(assetName);

        if (!string.IsNullOrEmpty(extensionName))
        {
            assetName = assetName.Replace(extensionName, null);
        }

        assetName = CheckRelativePath(assetName, true);

        // A null mapping and an unknown key both take the Resources route.
        if (_assetInfoDict == null || !_assetInfoDict.ContainsKey(assetName))
        {
            Log(string.Format("無法讀取{0} ! 嘗試讀取Resources底下資源 ..", assetName), 0);

            assetName = assetName.Replace("assets/", null);
            assetName = assetName.Replace("resources/", null);

            Object obj = null;
            // The flag holds this step until the callback has stored the result, even beyond the
            // nested coroutine's own finish. The timer is reset while it waits.
            bool waiting = true;
            yield return StartCoroutine(LoadFromResource(assetName,
                                                        (Object go) =>
                                                        {
                                                            obj = go;
                                                            waiting = false;
                                                        },
                                                        assetType));

            while (waiting)
            {
                ResetReleaseTimer();
                yield return null;
            }

            if (obj == null)
            {
                Log("無法讀取 : " + assetName, 1);
            }
            else
            {
                Log("成功讀取 : " + assetName, 0);
            }

            if (finishEvent != null)
            {
                finishEvent(obj);
            }
            yield break;

        }


        AssetBundle bundle = null;
        string bundleName = _assetInfoDict[assetName].assetBundleName;

        // A cached bundle is read directly, without checking or loading its dependencies again.
        _bundleDict.TryGetValue(bundleName, out bundle);

        if (bundle != null)
        {
            AssetBundleRequest req;
            if (assetType != null)
            {
                req = bundle.LoadAssetAsync(Path.GetFileNameWithoutExtension(assetName), assetType);
                yield return req;
            }
            else
            {
                req = bundle.LoadAssetAsync(Path.GetFileNameWithoutExtension(assetName));
                yield return req;
            }

            // finishEvent is called here without a null check, unlike on the Resources route
            // above.
            finishEvent(req.asset);
            yield break;
        }

        // Yielding the returned Coroutine makes this coroutine wait until the bundle is loaded or
        // has failed. The callback copies the result into bundle.
        yield return LoadAssetBundleByDependencyAsyc(bundleName, (AssetBundle assetBundle) => { bundle = assetBundle; });

        if (bundle == null)
        {
            Log(string.Format("無法讀取 AssetBundle:{0} , 嘗試讀取Resource下資源", bundleName), 0);

            assetName = assetName.Replace("assets/", null);
            assetName = assetName.Replace("resources/", null);

            Object obj = null;
            bool waiting = true;
            yield return StartCoroutine(LoadFromResource(assetName,
                                                        (Object go) =>
                                                        {
                                                            obj = go;
                                                            waiting = false;
                                                        },
                                                        assetType));

            while (waiting)
            {
                yield return null;
            }

            if (obj == null)
            {
                Log("無法讀取 : " + assetName, 1);
            }
            else
            {
                Log("成功讀取 : " + assetName, 0);
            }

            // The Resources fallback after a failed bundle load calls finishEvent with no null
            // check.
            finishEvent(obj);
        }
        else
        {
            AssetBundleRequest req;
            if (assetType != null)
            {
                req = bundle.LoadAssetAsync(Path.GetFileNameWithoutExtension(assetName), assetType);
                yield return req;
            }
            else
            {
                req = bundle.LoadAssetAsync(Path.GetFileNameWithoutExtension(assetName));
                yield return req;
            }

            finishEvent(req.asset);
            yield break;
        }


    }

    /// <summary>
    /// Same flow as the non-generic coroutine, but param goes through to the callback. Here the
    /// bundle is read untyped, and a Component or interface type is resolved on the GameObject
    /// afterwards.
    /// </summary>
    private IEnumerator LoadAssetAsycCoroutine<PARAMTYPE>(string assetName, Action<Object, PARAMTYPE> finishEvent, PARAMTYPE param, Type assetType = null)
    {
        string extensionName = Path.GetExtension(assetName);
        if (!string.IsNullOrEmpty(extensionName))
        {
            assetName = assetName.Replace(extensionName, null);
        }

        assetName = CheckRelativePath(assetName, true);

        if (_assetInfoDict == null || !_assetInfoDict.ContainsKey(assetName))
        {
            Log(string.Format("無法讀取{0} ! 嘗試讀取Resources底下資源 ..", assetName), 0);

            assetName = assetName.Replace("assets/", null);
            assetName = assetName.Replace("resources/", null);

            Object obj = null;
            bool waiting = true;
            yield return StartCoroutine(LoadFromResource(assetName,
                                                        (Object go) =>
                                                        {
                                                            obj = go;
                                                            waiting = false;
                                                        },
                                                        assetType));

            while (waiting)
            {
                yield return null;
            }

            if (obj == null)
            {
                Log("無法讀取 : " + assetName, 1);
            }
            else
            {
                Log("成功讀取 : " + assetName, 0);
            }

            if (finishEvent != null)
            {
                finishEvent(obj, param);
            }
            yield break;

        }


        AssetBundle bundle = null;
        string bundleName = _assetInfoDict[assetName].assetBundleName;

        _bundleDict.TryGetValue(bundleName, out bundle);

        if (bundle != null)
        {
            // assetType is not passed here, so a name shared by several asset types returns
            // whichever the bundle gives first.
            AssetBundleRequest req = bundle.LoadAssetAsync(Path.GetFileNameWithoutExtension(assetName));
            yield return req;

            GameObject obj = req.asset as GameObject;

            Object asset = req.asset;

            // A non-GameObject asset, or a non-component type, keeps the raw asset.
            if (assetType != null && obj != null && (typeof(Component).IsAssignableFrom(assetType) || assetType.IsInterface))
            {
                asset = obj.GetComponent(assetType);
            }

            finishEvent(asset, param);
            yield break;
        }

        yield return LoadAssetBundleByDependencyAsyc(bundleName, (AssetBundle assetBundle) => { bundle = assetBundle; });

        if (bundle == null)
        {
            Log(string.Format("無法讀取 AssetBundle:{0} , 嘗試讀取Resource下資源", bundleName), 0);

            assetName = assetName.Replace("assets/", null);
            assetName = assetName.Replace("resources/", null);

            Object obj = null;
            bool waiting = true;
            yield return StartCoroutine(LoadFromResource(assetName,
                                                        (Object go) =>
                                                        {
                                                            obj = go;
                                                            waiting = false;
                                                        },
                                                        assetType));
            while (waiting)
            {
                yield return null;
            }

            if (obj == null)
            {
                Log("無法讀取 : " + assetName, 1);
            }
            else
            {
                Log("成功讀取 : " + assetName, 0);
            }

            finishEvent(obj, param);
        }
        else
        {
            AssetBundleRequest req = bundle.LoadAssetAsync(Path.GetFileNameWithoutExtension(assetName));
            yield return req;

            GameObject obj = req.asset as GameObject;

            Object asset = req.asset;

            if (assetType != null && obj != null && (typeof(Component).IsAssignableFrom(assetType) || assetType.IsInterface))
            {
                asset = obj.GetComponent(assetType);
            }

            finishEvent(asset, param);
            yield break;
        }



    }

    /// <summary>
    /// Hands the callback the GameObject itself when no type is given, else its component of that
    /// type. A null GameObject with a type throws, and the catch logs that.
    /// </summary>
    private void LoadFun(GameObject go, Action<Object> finishEvent, Type assetType)
    {
        try
        {
            finishEvent((assetType == null ? go : go.GetComponent(assetType)));
        }
        catch (Exception e)
        {
            Log(e.Message, 2);
        }
    }

    /// <summary>
    /// Loads only the named bundle, without the manifest or its dependencies.
    /// </summary>
    public Coroutine LoadAssetBundleAsyc(string file, Action<AssetBundle> finishEvent = null)
    {
        return StartCoroutine(LoadAssetBundleCoroutine(file, false, finishEvent));
    }

    /// <summary>
    /// Loads the manifest's dependencies first. It reports null if the manifest is unavailable.
    /// </summary>
    public Coroutine LoadAssetBundleByDependencyAsyc(string file, Action<AssetBundle> finishEvent)
    {
        return StartCoroutine(LoadAssetBundleCoroutine(file, true, finishEvent));
    }

    /// <summary>
    /// Unpacks path + ".7z" next to path when that archive is in the zip list. It does nothing
    /// without a tool, with an empty path, or with no archive.
    /// </summary>
    public void Decompress(string path)
    {
        if (_zipTool == null || string.IsNullOrEmpty(path))
            return;
        string compressFile = path + ".7z";

        if (!ZipFileExist(compressFile))
        {
            return;
        }

        string dirPath = Path.GetDirectoryName(path);

        // The file lists change only in the completion callback. That callback deletes the archive
        // and registers the unpacked name, so FileExist sees it from then on.
        _zipTool.Decompress(dirPath, compressFile, false,
                            () =>
                            {
                                System.IO.File.Delete(compressFile);
                                RemoveZipFileList(System.IO.Path.GetFileName(compressFile));
                                AddToFileList(System.IO.Path.GetFileName(path));
                            });
    }

    /// <summary>
    /// Sync bundle load that resolves dependencies depth-first before opening the file. It returns
    /// null when the manifest, the file or the load is missing.
    /// </summary>
    private AssetBundle LoadAssetBundleByDependency(string bundleName)
    {
        ResetReleaseTimer();

        if (_dependency == null)
        {
            Log(string.Format("讀取{0} 但沒有AssetBundle關聯表 , 返回空值", bundleName), 2);
            return null;
        }

        // A bundle already being loaded, for example by a coroutine or higher up in this
        // recursion, yields null here rather than a second load.
        if (_bundleDict.ContainsKey(bundleName) || _loadingAssetsList.Contains(bundleName))
        {
            return _bundleDict.ContainsKey(bundleName) ? _bundleDict[bundleName] : null;
        }

        // The bundle is marked before its dependencies are walked. A dependency that leads back to
        // it then stops at the check above instead of recursing forever.
        _loadingAssetsList.Add(bundleName);

        // GetAllDependencies gives the full transitive set. Names already cached or in flight are
        // dropped. For example, if X needs Y and Z and Z is cached, only Y is loaded.
        List<String> dps = _dependency.GetAllDependencies(bundleName).ToList();

        foreach (var dps1 in dps.ToArray())
        {
            if (_bundleDict.ContainsKey(dps1) || _loadingAssetsList.Contains(dps1))
            {
                dps.Remove(dps1);
            }
        }

        // A dependency that fails to load does not stop the main bundle from loading.
        foreach (var dps1 in dps)
        {
            LoadAssetBundleByDependency(dps1);
        }

        // Unpacks a pending archive first, then checks the file list instead of the disk.
        string path = _assetPath + "/" + bundleName;
        Decompress(path);

        if (!FileExist(path))
        {
            Log("檔案路徑不存在 " + path, 1);
            _loadingAssetsList.Remove(bundleName);
            return null;
        }

        // Every failure path removes the name from _loadingAssetsList. Without that, later loads
        // would treat the bundle as permanently in flight.
        AssetBundle tmpAssetBundle = AssetBundle.LoadFromFile(path);

        if (tmpAssetBundle == null)
        {
            Log("無法讀取AssetBundle ! " + path, 1);
            _loadingAssetsList.Remove(bundleName);
            return null;
        }

        // The bundle goes into the cache before its loading mark is removed, so it is never in
        // neither place.
        AddBundleDict(bundleName, tmpAssetBundle);
        _loadingAssetsList.Remove(bundleName);

        ResetReleaseTimer();

        return tmpAssetBundle;
    }

    /// <summary>
    /// Coroutine bundle load. When recursice is true, each dependency is loaded in turn and awaited
    /// before the bundle itself.
    /// </summary>
    private IEnumerator LoadAssetBundleCoroutine(string bundleName, bool recursice, Action<AssetBundle> finishEvent = null)
    {
        ResetReleaseTimer();

        // Waits while another request for the same bundle is in flight. The cache check below then
        // returns that result.
        while (_loadingAssetsList.Contains(bundleName))
        {
            ResetReleaseTimer();
            yield return null;
        };

        // The manifest is checked only after waiting, and only when dependencies are wanted.
        if (recursice && _dependency == null)
        {
            Log("無法讀取AssetBundle關聯表", 2);
            if (finishEvent != null)
            {
                finishEvent(null);
            }

            yield break;
        }

        // A bundle that is already cached is handed back directly.
        if (_bundleDict.ContainsKey(bundleName))
        {
            if (finishEvent != null)
            {
                finishEvent(_bundleDict[bundleName]);
            }
            yield break;
        }

        _loadingAssetsList.Add(bundleName);

        if (recursice)
        {

            // Dependencies already marked as loading are dropped. A dependency pointing back at a
            // bundle in flight would otherwise wait on it in the loop above, while that bundle
            // waits on the dependency.
            List<String> dpsList = _dependency.GetAllDependencies(bundleName).ToList();

            foreach (var dps in dpsList.ToArray())
            {
                if (_loadingAssetsList.Contains(dps) && dpsList.Contains(dps))
                {
                    dpsList.Remove(dps);
                }
            }

            foreach (var dps in dpsList)
            {
                // Dependencies load one after another with no callback. Cached ones return at
                // once, and failures are ignored.
                yield return StartCoroutine(LoadAssetBundleCoroutine(dps, recursice));
            }
        }

        string path = _assetPath + "/" + bundleName;
        Decompress(path);

        if (!FileExist(path))
        {
            Log("檔案不存在 ! " + path, 1);
            _loadingAssetsList.Remove(bundleName);

            if (finishEvent != null)
            {
                finishEvent(null);
            }

            yield break;

        }

        string bundlePath = bundleName;

        Log(string.Format("[準備讀取Assetbundle] {0} = {1}", bundlePath, bundleName), 0);

        // Polls the request once per frame and resets the timer while it is pending.
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(path);

        while (!req.isDone)
        {
            ResetReleaseTimer();
            yield return null;
        }

        if (req.assetBundle == null)
        {
            _loadingAssetsList.Remove(bundleName);

            if (finishEvent != null)
            {
                finishEvent(null);
            }

            Log("WWW讀不出對照表中的AssetBundle檔 : " + bundleName, 1);
            yield break;
        }

        // Sets the bundle's name to the lookup key. Clear identifies the manifest bundle by this
        // name property, not by the dictionary key.
        req.assetBundle.name = bundleName;

        // The bundle is cached before finishEvent runs, so the callback and any waiting requests
        // find it.
        AddBundleDict(bundleName, req.assetBundle);

        if (finishEvent != null)
        {
            finishEvent(req.assetBundle);
        }

        // On success the loading mark is removed after the callback. On failure it is removed
        // before.
        _loadingAssetsList.Remove(bundleName);

    }



    #region Unload

    /// <summary>
    /// Keeps the running unload so a new Clear can stop it first.
    /// </summary>
    private Coroutine UnloadCoroutine;

    /// <summary>
    /// Unloads all cached bundles with false, so objects already loaded stay alive. The manifest
    /// bundle is kept unless all is true. With all, _dependency returns null until Initial loads
    /// the manifest again.
    /// </summary>
    public void Clear(Action finish = null, bool all = false)
    {
        if (all)
        {
            _dependencyCache = null;
        }

        Debug.LogWarning("開始釋放資源..");

        AssetBundle dependecies = null;

        foreach (var assetBundle in _bundleDict)
        {
            // The manifest bundle is kept aside, still loaded, and put back into the emptied cache
            // below.
            if (!all && assetBundle.Value.name == "AssetBundles")
            {
                dependecies = assetBundle.Value;
                continue;
            }

            assetBundle.Value.Unload(false);
        }

        _bundleDict.Clear();

        if (dependecies != null)
        {
            _bundleDict.Add("AssetBundles", dependecies);
        }

        // Stopping an earlier unload also means its finish callback never runs. Only the latest
        // Clear reports back.
        if (UnloadCoroutine != null)
        {
            StopCoroutine(UnloadCoroutine);
        }

        UnloadCoroutine = StartCoroutine(UnloadUnusedAssetsCoroutine(finish));
    }

    /// <summary>
    /// Polls UnloadUnusedAssets every 0.1 s, then forces a managed garbage collection before
    /// calling finish.
    /// </summary>
    private IEnumerator UnloadUnusedAssetsCoroutine(Action finish)
    {
        AsyncOperation sync = Resources.UnloadUnusedAssets();

        while (!sync.isDone)
        {
            yield return new WaitForSeconds(0.1f);
        }
        System.GC.Collect();
        if (finish != null)
        {
            finish();
        }
    }

    #endregion



    /// <summary>
    /// Maps a path to the mapping-key form. It removes _assetPath, turns backslashes into "/",
    /// lower-cases by default, and adds "assets/resources/" (or "assets/" when inResources is
    /// false) unless the path already starts with "assets/". For example, "Prefabs\\Hero" becomes
    /// "assets/resources/prefabs/hero".
    /// </summary>
    public string CheckRelativePath(string path, bool inResources = false, bool toLower = true)
    {
        // Removes every occurrence of _assetPath, not only a leading one.
        path = path.Replace(_assetPath, null);
        path = path.Replace("\\", "/");
        if (toLower)
        {
            path = path.ToLower();
        }

        // With toLower false, a path starting "Assets/" fails this case-sensitive test and gets a
        // second prefix.
        if (path.StartsWith("assets/"))
        {
            return path;
        }

        return inResources ? "assets/resources/" + path : "assets/" + path;
    }

    #endregion




    private void Awake()
    {
    }


    private void Start()
    {
    }

    /// <summary>
    /// Runs the base singleton's teardown before logging.
    /// </summary>
    private void OnDestroy()
    {
        base.OnDestroy();
        Log("ResourceManager.Destroy", 0);
    }


    /// <summary>
    /// Writes RELEASE_SPAN back into _releaseTimer. Load paths and wait loops call this on each
    /// step.
    /// </summary>
    private void ResetReleaseTimer()
    {
        _releaseTimer = RELEASE_SPAN;
    }

    /// <summary>
    /// Must run before bundle loading works. Until it has read the mapping, every load goes to
    /// Resources. It returns synchronously through finish, on success as well as on a missing
    /// manifest or mapping.
    /// </summary>
    public void Initial(Action<STATE> finish = null, bool reset = false)
    {
        // Re-lists the folder first, so the AssetMapping check below and later FileExist calls
        // match the disk.
        ReloadFileNames();

        // reset drops every bundle, including the manifest, and clears the flags, so everything
        // below runs again.
        if (reset)
        {
            Clear(null, true);
            _state = STATE.None;
        }

        // A state that is already ready is reported back without reloading.
        if (IsReady)
        {
            if (finish != null)
            {
                finish(_state);
            }
            return;
        }

        _state |= STATE.Initialinig;

        string file = _assetPath + "/AssetBundles";
        Debug.Log("讀取關聯檔案:" + file);
        // The manifest is checked on disk directly, not through the file list.
        if (!System.IO.File.Exists(file))
        {
            Log("無法讀取AssetBundle , 路徑不存在! " + file, 1);
            _state |= STATE.Failed;
            if (finish != null)
            {
                finish(_state);
            }
            return;
        }

        AssetBundle assetBundle = AssetBundle.LoadFromFile(file);

        if (assetBundle == null)
        {
            Log("無法讀取AssetBundle ! " + file, 1);
        }
        else
        {
            AddBundleDict("AssetBundles", assetBundle);
        }


        // A failed manifest sets Failed, but the mapping is still read below.
        if (assetBundle == null)
        {
            _state |= STATE.Failed;
        }
        else
        {
            _state |= STATE.DependencyReady;
        }


        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

        if (FileExist(_assetPath + "/AssetMapping"))
        {
            using (Stream stream = System.IO.File.OpenRead(_assetPath + "/AssetMapping"))
            {
                // The stream must hold a serialized Dictionary<string, AssetInfo>. A failed read
                // or cast throws out of Initial, and finish is never called.
                _assetInfoDict = (Dictionary<string, AssetInfo>)bf.Deserialize(stream);
                stream.Close();
                _state |= STATE.AssetMappingReady;
            }

        }
        else
        {
            // Assigning rather than OR-ing wipes every other bit, including DependencyReady, so
            // State becomes exactly 8.
            _state = STATE.Failed;
            Debug.LogWarning("無法讀取AssetMapping !");
        }

        if (finish != null)
        {
            finish(_state);
        }

    }

    /// <summary>
    /// Ignores an empty key or a null bundle.
    /// </summary>
    private void AddBundleDict(string key, AssetBundle assetBundle)
    {
        if (string.IsNullOrEmpty(key) || assetBundle == null)
        {
            return;
        }

        // Keeps the entry already cached. The passed bundle is not stored, and the duplicate is
        // only logged.
        if (_bundleDict.ContainsKey(key))
        {
            Debug.LogWarning("重複加入AssetBundle:" + key);
            return;
        }

        _bundleDict.Add(key, assetBundle);
    }

}
