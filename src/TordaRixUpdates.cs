using System;
using UnityEngine;

public class TordaRixUpdates
{
    #region Singleton

    /// <summary>
    /// Set only by CreateInstance and cleared only by DestroyInstance.
    /// </summary>
    private static TordaRixUpdates instance = null;

    #endregion

    #region Var

    /// <summary>
    /// Default resend count and timeout that the public jobs pass to TordaRixUpdatesData.Init.
    /// </summary>
    public const int RESEND_TIME = 3;
    public const float TIMEOUT = 30f;
    #endregion

    #region Constructor&Destructor  

    private TordaRixUpdates(string iAppId)
    {
        // Creates the config singleton before the data singleton;
        // TordaRixUpdatesConfig.CreateInstance does nothing if it already exists.
        TordaRixUpdatesConfig.CreateInstance();
        TordaRixUpdatesData.CreateInstance(iAppId);
    }

    #endregion

    #region Method


    /// <summary>
    /// 獨立取得實體
    /// <para>Ex. TordaRixUpdates.CreateInstance(); </para>
    /// </summary>
    public static void CreateInstance(string iAppId)
    {
        // A second call is ignored along with its app id, so the first id stays in effect until
        // DestroyInstance.
        if (instance == null)
        {
            instance = new TordaRixUpdates(iAppId);
        }
    }

    #region property

    /// <summary>
    /// 取得實體
    /// </summary>
    /// <remarks>Ex. TordaRixUpdates.Instance</remarks>
    public static TordaRixUpdates Instance
    {
        get { return instance; }
    }

    #endregion // property

    public static void DestroyInstance()
    {
        // Only this singleton is dropped; the config and data singletons that the constructor
        // created stay in place.
        instance = null;

        GC.Collect();
    }

    /// <summary>
    /// True from the start of a job until its UpdateEnd handler runs; while it is true, every job
    /// method and LoadAssetWWW return at once.
    /// </summary>
    private bool _isWorking = false;
    /// <summary>
    /// Written only by UpdateNode and CheckDownloadSize, so after CheckPatch or a server load it
    /// still holds the previous result.
    /// </summary>
    private bool _isSuccess = false;

    public bool IsWorking
    {
        get { return _isWorking; }
    }

    /// <summary>
    /// 這次AssetBundle資料下載同步很是否有Error;
    /// </summary>
    public bool IsSuccess
    {
        get { return _isSuccess; }
    }



    /// <summary>
    /// Get Progress date.
    /// </summary>
    public ProgressData ProgressInfo
    {
        get { return TordaRixUpdatesData.Instance.ProgressInfo; }
    }

    /// <summary>
    /// Runs only the identification steps, up to and including CompareNodeMd5, and reports through
    /// the callback whether the shared data says an update is needed.
    /// </summary>
    public void CheckPatch(string iNodeId, NodeType iNodeType, Action<bool> iFinishCallBack, int iResendTime = RESEND_TIME, float iTimeout = TIMEOUT)
    {
        // A rejected call returns without invoking iFinishCallBack.
        if (_isWorking)
        {
            Debug.LogWarning("UpdateNode is handle, can't jump the queue.");

            return;
        }

        // Setting handling.
        _isWorking = true;

        #region Init

        TordaRixUpdatesData.Instance.Init(iNodeId, iNodeType, iResendTime, iTimeout);

        #endregion

        // Finish task.
        TordaRixUpdatesTask _updateEnd = new UpdateEnd(null);
        _updateEnd.OnUpdateFinish += delegate(object[] iParmas)
        {
            // Read before the Init() below, because that call resets the shared data this flag
            // comes from.
            bool isFullPatch = TordaRixUpdatesData.Instance.IsNeedUpdate;
            TordaRixUpdatesData.Instance.Init();

            _isWorking = false;
            if (iFinishCallBack != null)
                iFinishCallBack(isFullPatch);
        };

        // Node identification task
        TordaRixUpdatesTask _checkSoftUpdatesServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo(
            new CompareNodeMd5(
            _updateEnd))
        );
        _checkSoftUpdatesServer.OnUpdateFinish += delegate(object[] iParmas)
        {


            // UpdateEnd is started here rather than through the chain's constructor arguments, and
            // its handler does all of the cleanup.
            _updateEnd.Start();
        };

        // Start task.
        _checkSoftUpdatesServer.Start();
    }

    /// <summary>
    /// Runs the full update chain, which identifies the node, compares lists and file MD5s,
    /// downloads and writes assets, deletes assets and writes the new list and MD5, and then
    /// reports success or failure.
    /// </summary>
    public void UpdateNode(string nodeName, NodeType nodeType, int resendTime = RESEND_TIME, float timeout = TIMEOUT, Action<bool> finishEvent = null)
    {
        if (_isWorking)
        {
            Debug.LogWarning("UpdateNode is handle, can't jump the queue.");

            return;
        }

        // Setting handling.
        _isWorking = true;

        #region Init

        TordaRixUpdatesData.Instance.Init(nodeName, nodeType, resendTime, timeout);

        #endregion



        // Finish task.
        TordaRixUpdatesTask _updateEnd = new UpdateEnd(null);
        _updateEnd.OnUpdateFinish += delegate(object[] iParmas)
        {
            // Success is decided only by whether the shared data's Error is null or empty at the
            // end of the chain.
            if (string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
            {
                _isSuccess = true;

                Debug.Log(string.Format("SoftUpdates success! NodeID: {0}({1})",
                    TordaRixUpdatesData.Instance.NodeId,
                    TordaRixUpdatesData.Instance.NodeType
                    ));
            }
            else
            {
                _isSuccess = false;

                Debug.Log(string.Format("SoftUpdates fail! NodeID: {0}({1}), error: \n{2}",
                    TordaRixUpdatesData.Instance.NodeId,
                    TordaRixUpdatesData.Instance.NodeType,
                    TordaRixUpdatesData.Instance.Error
                    ));
            }
            // Resets the shared data before _isWorking is cleared, so a job started from
            // finishEvent begins with fresh data.
            TordaRixUpdatesData.Instance.Init();
            _isWorking = false;

            if (finishEvent != null)
                finishEvent(_isSuccess);
        };

        // Node identification task
        TordaRixUpdatesTask _checkSoftUpdatesServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo(
            new CompareNodeMd5(
            new LoadLocalNodeList(  
            new RequestNodeList(    
            new CompareFileMd5(
            new RequestAndWriteNodeAssets(
            new DeleteNodeAssets(
            new WriteNodeListAndMd5(
            _updateEnd
            ))))))))
        );
        _checkSoftUpdatesServer.OnUpdateFinish += delegate(object[] iParmas)
        {
            // Any values the head task passes on finishing are logged as warnings and otherwise
            // ignored.
            if (iParmas != null && iParmas.Length > 0)
            {
                foreach (object _object in iParmas)
                {
                    Debug.LogWarning(_object);
                }
            }

            _updateEnd.Start();
        };

        // Start task.
        _checkSoftUpdatesServer.Start();
    }

    /// <summary>
    /// Uses the same identification and comparison steps as UpdateNode, but ends with a
    /// CheckDownloadSize task instead of the download and write steps.
    /// </summary>
    public void CheckDownloadSize(string nodeName, NodeType nodeType, Action<bool> finishEvent = null, int resendTime = RESEND_TIME, float timeout = TIMEOUT)
    {
        if (_isWorking)
        {
            Debug.LogWarning("UpdateNode is handle, can't jump the queue.");

            return;
        }

        // Setting handling.
        _isWorking = true;

        #region Init

        TordaRixUpdatesData.Instance.Init(nodeName, nodeType, resendTime, timeout);

        #endregion


        // Finish task.
        TordaRixUpdatesTask _updateEnd = new UpdateEnd(null);
        _updateEnd.OnUpdateFinish += delegate(object[] iParmas)
        {
            if (string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
            {
                _isSuccess = true;

                Debug.Log(string.Format("SoftUpdates success! NodeID: {0}({1})",
                    TordaRixUpdatesData.Instance.NodeId,
                    TordaRixUpdatesData.Instance.NodeType
                    ));
            }
            else
            {
                _isSuccess = false;

                Debug.Log(string.Format("SoftUpdates fail! NodeID: {0}({1}), error: \n{2}",
                    TordaRixUpdatesData.Instance.NodeId,
                    TordaRixUpdatesData.Instance.NodeType,
                    TordaRixUpdatesData.Instance.Error
                    ));
            }
            // Unlike the other jobs, this handler does not call Init(), so the shared data,
            // including ProgressInfo, keeps the values left by the size check until the next job
            // runs Init.
            _isWorking = false;

            if (finishEvent != null)
                finishEvent(_isSuccess);
        };

        // Node identification task
        TordaRixUpdatesTask _checkSoftUpdatesServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo(
            new CompareNodeMd5(
            new LoadLocalNodeList(  
            new RequestNodeList(    
            new CompareFileMd5(
            new CheckDownloadSize(
            _updateEnd
            ))))))
        );
        _checkSoftUpdatesServer.OnUpdateFinish += delegate(object[] iParmas)
        {
            if (iParmas != null && iParmas.Length > 0)
            {
                foreach (object _object in iParmas)
                {
                    Debug.LogWarning(_object);
                }
            }

            _updateEnd.Start();
        };

        // Start task.
        _checkSoftUpdatesServer.Start();
    }

	public void LoadBinaryAsset( string iFileSubPath, System.Action<byte[]> iGetBytes ,string iNodeId , NodeType iNodeType)
	{
		// Server fallback: logs a warning when the download produced no bytes, but still calls
		// iGetBytes, which can then receive null.
		Action<TeldatiaWWW> _getWebHttpHelper = 
		new Action<TeldatiaWWW>( ( TeldatiaWWW iWebHttpHelper ) => 
		                    {
		
		                        if (iWebHttpHelper.bytes == null)
		                        {
		                            Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
		                        }
		                        
		                        iGetBytes(iWebHttpHelper.bytes);
		                    });
		
		// Load local file, but doesn't exist.
		Action<TeldatiaWWW> _action = 
		new Action<TeldatiaWWW>( ( TeldatiaWWW iHttpHelper ) => 
		                    {
		 				        // A local miss shows up as null bytes, because the bytes accessor
		 				        // returns null on any WWW error.
		 				        if (iHttpHelper.bytes != null)
		                        {
		                            iGetBytes(iHttpHelper.bytes);
		                        }
		                        else
		                        {
		                            LoadAssetWWW(iFileSubPath, _getWebHttpHelper,iNodeId,iNodeType);
		                        }
		                    });
		
		
		// Local storage is always tried first; the server is contacted only from the callback
		// above.
		LoadAssetLocal(iFileSubPath, _action);
		
		
	}
    /// <summary>
    /// Uses an empty string as the miss signal for both the local and the server read, so an empty
    /// file is also treated as a miss and fetched again from the server.
    /// </summary>
    public void LoadTextAsset(string iFileSubPath, Action<string> finishEvent , string iNodeId , NodeType iNodeType)
    {
        LoadAssetLocal(iFileSubPath, delegate(TeldatiaWWW iHttpHelper)
        {
            if (iHttpHelper.text != string.Empty)
            {
                finishEvent(iHttpHelper.text);
            }
            else
            {
                // Load local file, but doesn't exist.
                LoadAssetWWW(iFileSubPath, delegate(TeldatiaWWW iWebHttpHelper)
                {
                    if (iWebHttpHelper.text == string.Empty)
                    {
                        Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
                    }

                    finishEvent(iWebHttpHelper.text);
                }, iNodeId , iNodeType);
            }
        });
    }

    public void LoadImageAsset(string iFileSubPath, Action<Texture> iGetTexture, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = 
        new Action<TeldatiaWWW>( ( TeldatiaWWW iWebHttpHelper ) => 
         {

             if (iWebHttpHelper.texture == null)
             {
                 Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
             }
             
             iGetTexture(iWebHttpHelper.texture);
         });
        
        // Load local file, but doesn't exist.
        Action<TeldatiaWWW> _action = 
        new Action<TeldatiaWWW>( ( TeldatiaWWW iHttpHelper ) => 
         {

             // A null texture from the local read sends the request on to the server.
             if (iHttpHelper.texture != null)
             {
                 iGetTexture(iHttpHelper.texture);
             }
             else
             {
                 LoadAssetWWW(iFileSubPath, _getWebHttpHelper,iNodeId,iNodeType);
             }
        });
        
        
        LoadAssetLocal(iFileSubPath, _action);


    }

    /// <summary>
    /// Follows the same local-first pattern as LoadImageAsset, with a null AudioClip as the miss
    /// signal.
    /// </summary>
    public void LoadAudioAsset(string iFileSubPath, Action<AudioClip> iGetAudioClip, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = 
        new Action<TeldatiaWWW>( ( TeldatiaWWW iWebHttpHelper ) => 
         {

             if (iWebHttpHelper.audioClip == null)
             {
                 Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
             }
             
             iGetAudioClip(iWebHttpHelper.audioClip);
         });
        
        // Load local file, but doesn't exist.
        Action<TeldatiaWWW> _action = 
        new Action<TeldatiaWWW>( ( TeldatiaWWW iHttpHelper ) => 
         {

             if (iHttpHelper.audioClip != null)
             {
                 iGetAudioClip(iHttpHelper.audioClip);
             }
             else
             {
                 LoadAssetWWW(iFileSubPath, _getWebHttpHelper,iNodeId,iNodeType);
             }
        });
        
        
        LoadAssetLocal(iFileSubPath, _action);
    }

    /// <summary>
    /// Follows the same local-first pattern, with a null AssetBundle as the miss signal; the server
    /// result is passed on even when it is null.
    /// </summary>
    public void LoadAssetBundle(string iFileSubPath, Action<AssetBundle> iGetAssetBundle, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = 
        new Action<TeldatiaWWW>( ( TeldatiaWWW iWebHttpHelper ) => 
        {

             if (iWebHttpHelper.assetBundle == null)
             {
                 Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
             }
             
             iGetAssetBundle(iWebHttpHelper.assetBundle);
         });
        
        // Load local file, but doesn't exist.
        Action<TeldatiaWWW> _action = 
        new Action<TeldatiaWWW>( ( TeldatiaWWW iHttpHelper ) => 
        {
             if (iHttpHelper.assetBundle != null)
             {
                 iGetAssetBundle(iHttpHelper.assetBundle);
             }
             else
             {
                 LoadAssetWWW(iFileSubPath, _getWebHttpHelper ,iNodeId,iNodeType);
             }
        });
        
        
        LoadAssetLocal(iFileSubPath, _action);


    }

    #region LoadAsset

    /// <summary>
    /// Load from server.
    /// </summary>
    private void LoadAssetWWW(string iFileSubPath, System.Action<TeldatiaWWW> iGetAttpHelper ,string iNodeId , NodeType iNodeType , int iResendTime = 1, float iTimeout = 1f)
    {

        // Shares the _isWorking guard with the update jobs, so while one of them runs this returns
        // at once and the caller's callback is never invoked.
        if (_isWorking)
        {
            Debug.LogWarning("LoadAsset is handle, can't jump the queue.");

            return;
        }

        // Setting handling.
        _isWorking = true;

        #region Init

        // Defaults to 1 resend and a 1-second timeout, which are much lower than the public jobs
        // use.
        TordaRixUpdatesData.Instance.Init(iNodeId , iNodeType , iResendTime , iTimeout);

        #endregion

        // Finish task.
        TordaRixUpdatesTask _updateEnd = new UpdateEnd(null);
        _updateEnd.OnUpdateFinish += delegate(object[] iParmas)
        {
            // Cleared before the download starts, so another job can begin while the asset is
            // still being fetched.
            _isWorking = false;

            // Load from server.
            TeldatiaWWW _httpHelper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset(iFileSubPath);
            _httpHelper.Send(() =>
            {
                // Load.
                iGetAttpHelper(_httpHelper);
            });
            
            // Runs right after Send and before the download completes; the URL was already built,
            // so resetting the shared data here does not change it.
            TordaRixUpdatesData.Instance.Init(); 
        };

        // Node identification task
        
        TordaRixUpdatesTask _checkSoftUpdatesServer = new CheckSoftUpdatesServer(
        new RequestNodeInfo(
        _updateEnd));

        _checkSoftUpdatesServer.OnUpdateFinish += delegate(object[] iParmas)
        {
 

            _updateEnd.Start();
        };

        // Start task.
        _checkSoftUpdatesServer.Start();
    }


    private void LoadAssetLocal(string iFileSubPath, System.Action<TeldatiaWWW> finishEvent)
    {                    
        TeldatiaWWW _httpHelper = TordaRixUpdatesConfig.Instance.PostLoadLocalNodeAsset(iFileSubPath);
        _httpHelper.Send(() =>
             {

            // Load.
            finishEvent(_httpHelper);
        });        
    }

    private void LoadUpdateList(string nodeID, Action<TeldatiaWWW> finishEvent)
    {
        TeldatiaWWW _httpHelper = TordaRixUpdatesConfig.Instance.PostLoadLocalNodeList(nodeID);
        _httpHelper.Send(()=>
         {
            // Load.
            finishEvent(_httpHelper);
		});

    }
    #endregion

    #endregion
}
