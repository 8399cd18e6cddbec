using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TordaRixUpdatesConfig
{
    #region Singleton

    private static TordaRixUpdatesConfig instance = null;

    #endregion
    
    #region Var

    /// <summary>
    /// Prefix that turns the absolute local paths below into URLs that WWW can load.
    /// </summary>
    public const string PATH_ROOT = "file://";

    public static readonly string DEVICE_STORAGE_PATH = Application.persistentDataPath;

    /// <summary>
    /// Static initializers run in textual order, so DEVICE_STORAGE_PATH is already set here;
    /// PATH_FILES is a const and needs no initializer order.
    /// </summary>
    public static string PATH_ASSET = DEVICE_STORAGE_PATH + PATH_FILES;

    public const string PATH_FILES = "/Teldatia/SoftUpdates/Assets";

    public const string PATH_URL_SETTING = "UrlSetting";

    public const string PATH_LISTS = "/Teldatia/SoftUpdates/Lists";

    #endregion

    /// <summary>
    /// Each of these is filled once from UrlSetting in the constructor.
    /// </summary>
    public readonly string JSON_NODE_MD5_URL_ROOT;
    readonly string JSON_APP_ID;
    readonly string JSON_NODE_ID;
    readonly string JSON_NODE_TYPE;    
    public readonly string JSON_NODE_MD5;
    public readonly string JSON_NODE_STATUS;
    public readonly string JSON_NODE_URL_ROOT;
    public readonly string JSON_FILE_URL_ROOT;
    readonly string JSON_LIST_NAME;
    readonly string JSON_LIST_EXTENSION;
    #region Constructor&Destructor

    public TordaRixUpdatesConfig()
    {
        try
        {

            // Expects
            // {"NodeMd5":{"URL","Post":{"AppId","NodeId","NodeType"},"Get":{"NodeMd5","NodeStatus","NodeUrlRoot","FileUrlRoot"}},"List":{"ListName","ListExtension"}};
            // a missing leaf key leaves its field null, while a missing asset or section throws.
            TextAsset _urlSetting = Resources.Load(PATH_URL_SETTING, typeof(TextAsset)) as TextAsset;
            Hashtable _urlSettingHash = MiniJSON.jsonDecode(_urlSetting.text) as Hashtable;

		    Hashtable _md5Url = _urlSettingHash["NodeMd5"] as Hashtable;         
		    Hashtable _md5UrlPost = _md5Url["Post"] as Hashtable; 
		    Hashtable _md5UrlGet = _md5Url["Get"] as Hashtable;          
		  
		    Hashtable _listUrl = _urlSettingHash["List"] as Hashtable;         

            JSON_NODE_MD5_URL_ROOT    = _md5Url    ["URL"] as string;

            JSON_APP_ID               = _md5UrlPost["AppId"] as string;
            JSON_NODE_ID              = _md5UrlPost["NodeId"] as string;
            JSON_NODE_TYPE            = _md5UrlPost["NodeType"] as string; 
            
            JSON_NODE_MD5             = _md5UrlGet["NodeMd5"] as string;
            JSON_NODE_STATUS          = _md5UrlGet["NodeStatus"] as string;
            JSON_NODE_URL_ROOT        = _md5UrlGet["NodeUrlRoot"] as string;
            JSON_FILE_URL_ROOT        = _md5UrlGet["FileUrlRoot"] as string;   

		    JSON_LIST_NAME            = _listUrl["ListName"] as string;         
		    JSON_LIST_EXTENSION       = _listUrl["ListExtension"] as string;

        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);

            // The exception is logged and then rethrown, so CreateInstance leaves instance null
            // when the settings cannot be read.
            throw e;
        }
    }

    #endregion

    #region Method
    
    /// <summary>
    /// 獨立取得實體
    /// <para>Ex. TordaRixUpdatesConfig.CreateInstance(); </para>
    /// </summary>
    public static void CreateInstance()
    {
        // Later calls keep the first instance and do not reload the settings.
        if (instance == null)
        {
            instance = new TordaRixUpdatesConfig();
        }
    }

    #region property

    /// <summary>
    /// 取得實體
    /// </summary>
    /// <remarks>Ex. TordaRixUpdatesConfig.Instance</remarks>
    public static TordaRixUpdatesConfig Instance
    {
        get { return instance; }
    }

    #endregion // property

    public static void DestroyInstance()
    {
        // Callers that use Instance after this get null until CreateInstance runs again.
        instance = null;

        GC.Collect();
    }



    public string MergeLocalListPath(string nodeID)
    {
        // No separator is added, so node "A" with extension ".json" gives
        // ".../Teldatia/SoftUpdates/ListsA.json".
        return DEVICE_STORAGE_PATH + PATH_LISTS + nodeID + JSON_LIST_EXTENSION;
    }

    public static string MergeLocalFilePath(string iFileSubPath)
    {
        // e.g. "img/a.png" maps to "<persistentDataPath>/Teldatia/SoftUpdates/Assets/img/a.png".
        return string.Format(@"{0}{1}/{2}", DEVICE_STORAGE_PATH, PATH_FILES, iFileSubPath);
    }


    #region Post
    
    public TeldatiaWWW PostLoadLocalNodeList(string nodeID)
    {
        return new TeldatiaWWW(PATH_ROOT + MergeLocalListPath(nodeID));
    }

    public TeldatiaWWW PostLoadLocalNodeAsset(string iFileSubPath)
    {
        return new TeldatiaWWW(PATH_ROOT + MergeLocalFilePath(iFileSubPath));
    }

    #region Get UpdateList

    /// <summary>
    /// Post-request node Md5.
    /// </summary>
    public TeldatiaWWW PostRequestNodeMd5AndFileUrlRoot(string nodeID , NodeType nodeType)
    {
        // Appends "<nodeID>.jsp" to the URL root, e.g. root R and node A give "RA.jsp"; no
        // separator is added.
        string _url = JSON_NODE_MD5_URL_ROOT + string.Format("{0}.jsp",nodeID);
        Debug.Log(JSON_NODE_MD5_URL_ROOT);
        return new TeldatiaWWW(_url);
    }


    public TeldatiaWWW PostRequestNodeList()
    {
        // The URL is taken as-is from the shared data, so it must have been filled before this
        // call.
        string _url = TordaRixUpdatesData.Instance.NodeUrlRoot;

        Debug.Log("PostRequestNodeList _url : " + _url);
        return new TeldatiaWWW(_url);
    }

    #endregion // Post

    public TeldatiaWWW PostRequestNodeAsset(string iFileSubPath)
    {
        // Concatenates the root and the sub path directly, so the root needs its own trailing
        // separator.
        string _url = TordaRixUpdatesData.Instance.FileUrlRoot + iFileSubPath;
        
        Debug.Log("PostRequestNodeAsset _url : " + _url);
        return new TeldatiaWWW(_url);
    }

    #endregion

    private string FormatNodeType(NodeType iNodeType)
    {
        // Regist maps to "S" and Develop to "P"; any other value falls through to "S".
        switch (iNodeType)
        {
            case NodeType.Regist:
                return "S";
            case NodeType.Develop:
                return "P";
        }
        return "S";
    }
    #endregion // method
}
