/*
 * A singleton component that creates character models and keeps track of them for battle, lobby
 * and UI display. Battle models go into m_CharacterModelList and m_RoleCheckList under the same
 * slot key: the order for player 0, and the order plus 5 for any other player. Each load adds one
 * to TgtLoadModelCount and each finished load adds one to LoadCompleteModelCount, and
 * IsModelLoadComplate reports when the two counters meet. Lobby models come from levels loaded
 * asynchronously and are stored by order. The UI helpers instantiate a model under a given
 * transform and switch off its shadows, light probes and off-screen animation. ReleaseAllModel
 * resets the counters and destroys the models.
 */
using UnityEngine ;
using System.Collections ;
using System.Collections.Generic;
using System;

public class ModelManager : MonoSingleton<ModelManager>
{
    /// <summary>
    /// Lobby models indexed by order. There are five slots, so an order outside 0 to 4 throws when
    /// the lobby coroutine stores the model. ResetPosLobby walks exactly these five slots.
    /// </summary>
    public GameObject[] m_LobbyModelAry = new GameObject[5];

    /// <summary>
    /// Sorted by slot key. Example: player 0 with order 2 uses key 2, and player 1 with order 2
    /// uses key 7. ResetPos reads keys 0 and 5 directly, so both must be loaded before it is
    /// called.
    /// </summary>
    public SortedDictionary<int, GameObject> m_CharacterModelList = new SortedDictionary<int, GameObject>();
    /// <summary>
    /// Per-slot flags, keyed exactly like m_CharacterModelList and filled at the same moment.
    /// </summary>
    public SortedDictionary<int, CheckPoint> m_RoleCheckList = new SortedDictionary<int, CheckPoint>();

    /// <summary>
    /// Counters compared by IsModelLoadComplate. Both go back to zero only in ReleaseAllModel.
    /// </summary>
    public int LoadCompleteModelCount = 0;
    public int TgtLoadModelCount = 0;

    SceneManager m_SceneManager;

    void Start()
    {
        // Cached here because ResetPos reads the scene's spawn points through it, so ResetPos must
        // not run before Start.
        m_SceneManager = MonoSingleton<SceneManager>.Instance;
    }

    public void LoadModel(int _Player, int _Team, int _Order, string _ModelName, Action finishEvent = null)
    {
        // The prefab load below is synchronous. The target counter rises here and the complete
        // counter rises before the call returns, so the two counters match again after each call.
        TgtLoadModelCount++;
        LoadModelPrefab(_Player, _Team, _Order, _ModelName);
    }

    private void LoadModelPrefab(int player, int team, int order, string modelName)
    {
        string prefabPath = "CharacterModel/";
        // The asset path is CharacterModel/name/name. Example: modelName Hero01 loads
        // CharacterModel/Hero01/Hero01.
        GameObject modelTemplatePrefab = Instantiate(ResourceManager.Instance.LoadAsset(string.Format("{0}{1}/{2}", prefabPath, modelName, modelName))) as GameObject;
        // The suffix records player, team and order so copies of the same model can be told apart
        // in the hierarchy.
        modelTemplatePrefab.name += "( Player " + player + " Team " + team + " Character " + order + " )";
        modelTemplatePrefab.transform.SetParent(transform);

        // SortedDictionary.Add throws on a key already present. Loading the same slot twice
        // without ReleaseAllModel fails after the model has already been instantiated, and the
        // complete counter is then not incremented.
        m_CharacterModelList.Add(player == 0 ? order : 5 + order, modelTemplatePrefab);
        CheckPoint newCP = new CheckPoint();
        // isInFlag and isShowFlag are left at their default of false as well.
        newCP.isAtkFlag = false;
        newCP.isHitFlag = false;
        newCP.isExitFlag = false;
        m_RoleCheckList.Add(player == 0 ? order : 5 + order, newCP);
        LoadCompleteModelCount++;
    }

    IEnumerator LoadModelCoroutine(int _Player,int _Team,int _Order,string _ModelName, Action finishEvent)
    {
        bool waiting = true;
        // This variant loads the model as a level and waits for the callback from LoadLevelAsync
        // before it searches for the result.
        ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () => {
            waiting = false;
        });

        while (waiting)
        {
            yield return null;
        }

        GameObject TmpObj = GameObject.Find(_ModelName);
        // Keeps polling GameObject.Find every 0.01 s for as long as no object named _ModelName
        // exists.
        while (TmpObj == null)
        {
            yield return new WaitForSeconds(0.01f);
            TmpObj = GameObject.Find(_ModelName);
        }
        // Renaming with a suffix means a later Find for the same bare name will not match this
        // object again.
        TmpObj.name += "( Player " + _Player + " Team " + _Team + " Character " + _Order + " )";
        TmpObj.transform.SetParent(transform);

        m_CharacterModelList.Add( _Player == 0 ? _Order : 5 + _Order, TmpObj );
        CheckPoint newCP = new CheckPoint();
        newCP.isAtkFlag = false;
        newCP.isHitFlag = false;
        newCP.isExitFlag = false;
        m_RoleCheckList.Add( _Player == 0 ? _Order : 5 + _Order, newCP );
        LoadCompleteModelCount++;

        if(finishEvent != null)
            finishEvent();
    }

    public bool IsModelLoadComplate()
    {
        // The counters are also equal when both are zero, so this returns true before any load has
        // started.
        if(LoadCompleteModelCount == TgtLoadModelCount) return true;
        return false;
    }

    public void LoadModelLobby(int _Order, string _ModelName)
    {
        // The counter rises now, but the matching increment comes only when the coroutine ends,
        // frames later.
        TgtLoadModelCount++;
        StartCoroutine(LoadModelLobbyCoroutine(_Order,_ModelName));
    }
    IEnumerator LoadModelLobbyCoroutine(int _Order, string _ModelName)
    {
        // If the level cannot be loaded, the slot stays empty but the complete counter still
        // rises, so IsModelLoadComplate is not held up.
        if (Application.CanStreamedLevelBeLoaded(_ModelName))
        {
            bool waiting = true;
            ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () => {
                waiting = false;
            });

            while (waiting)
            {
                yield return null;
            }
            // GameObject.Find returns the object the loaded level placed in the scene under the
            // model name.
            GameObject TmpObj = GameObject.Find(_ModelName);
            Debug.Log(_ModelName);
            TmpObj.name += "( Order " + _Order + " )";
            m_LobbyModelAry[_Order] = TmpObj;
        }
        LoadCompleteModelCount++;
    }
    public void LoadModelAndSetPosition(string _ModelName, Transform _Transform)
    {
        StartCoroutine(LoadModeAndSetPositionCoroutine(_ModelName, _Transform));
    }

    /// <summary>
    /// Unlike the lobby load, this variant touches no counter or list; the model is only reparented
    /// and placed at the origin of _Transform.
    /// </summary>
    IEnumerator LoadModeAndSetPositionCoroutine(string _ModelName, Transform _Transform)
    {
        if (Application.CanStreamedLevelBeLoaded(_ModelName))
        {
            bool waiting = true;
            ResourceManager.Instance.LoadLevelAsync(_ModelName, true,() => {
                waiting = false;
            });

            while (waiting)
            {
                yield return null;
            }
            GameObject TmpObj = GameObject.Find(_ModelName);
            TmpObj.name += "( Team Edit )";
            TmpObj.transform.SetParent(_Transform);
            TmpObj.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void ResetPosLobby()
    {
        for (int i = 0; i < 5; i++)
        {
            if (m_LobbyModelAry[i] != null)
            {
                // Each lobby model goes back to the origin of its parent. Hero_In and Idle are
                // then set on the first Animator found under it, which each non-null model must
                // have.
                m_LobbyModelAry[i].transform.localPosition = new Vector3(0, 0, 0);
                m_LobbyModelAry[i].transform.localRotation = Quaternion.identity;
				m_LobbyModelAry [i].GetComponentInChildren<Animator> ().SetBool("Hero_In",true);
                m_LobbyModelAry[i].GetComponentInChildren<Animator>().SetTrigger("Idle");
            }
        }
    }

    public void ResetPos(bool IsServer)
    {
        foreach (GameObject m_GameObject in m_CharacterModelList.Values)
        {
            // First lowers every battle model by 20 units. Only slots 0 and 5 are then placed on
            // the spawn points, so models in any other slot stay lowered.
            m_GameObject.transform.position += new Vector3(0, -20, 0);
        }

        int Offset = 5;

        if (IsServer == true)
        {
            // On the server, slot 0 goes to spawn point 0 facing 90° yaw and slot 5 goes to point
            // 1 facing 270°. The client branch below swaps both the points and the angles.
            m_CharacterModelList[0].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[0].position;
            m_CharacterModelList[0].transform.rotation = Quaternion.Euler(0, 90, 0);
            m_CharacterModelList[Offset].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[1].position;
            m_CharacterModelList[Offset].transform.rotation = Quaternion.Euler(0, 270, 0);

        }
        else if (IsServer == false)
        {
            m_CharacterModelList[0].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[1].position;
            m_CharacterModelList[0].transform.rotation = Quaternion.Euler(0, 270, 0);
            m_CharacterModelList[Offset].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[0].position;
            m_CharacterModelList[Offset].transform.rotation = Quaternion.Euler(0, 90, 0);
        }


    }

    public void ReleaseAllModel()
    {

        // Both counters and both dictionaries are reset before the objects are destroyed, so a new
        // round of loads starts from zero.
        LoadCompleteModelCount = 0;
        TgtLoadModelCount = 0;
        m_CharacterModelList.Clear();
        m_RoleCheckList.Clear();
        // This removes every child of this object, which includes the battle models parented here
        // by LoadModelPrefab.
        foreach (Transform tmp in this.transform)
        {
            Destroy(tmp.gameObject);
        }

        // Lobby models are not children of this object, so they are destroyed separately. Their
        // slots keep references, but Unity compares destroyed objects equal to null, so
        // ResetPosLobby skips them.
        foreach (GameObject tmp in m_LobbyModelAry)
        {
            Destroy(tmp);
        }

    }
    //使用UI時，因為UI座標不能旋轉所以返回GameObject給外面
    public GameObject LoadModelAndSetPositionAndAndSetScaleAndRotate(string _ModelName, Transform _Transform, Vector3 _Scale, Vector3 _Rotate)
    {
        string prefabPath = "CharacterModel/" + _ModelName + "/";
        GameObject modelTemplatePrefab = Instantiate(ResourceManager.Instance.LoadAsset(prefabPath + _ModelName)) as GameObject;
        // SetParent keeps the world transform by default, which changes localScale under a scaled
        // parent. Reapplying the saved value keeps the prefab's own local scale.
        Vector3 OriginalScale = modelTemplatePrefab.transform.localScale;

        modelTemplatePrefab.transform.SetParent(_Transform);
        modelTemplatePrefab.transform.localPosition = Vector3.zero;
        modelTemplatePrefab.transform.localScale = OriginalScale;
        modelTemplatePrefab.transform.localRotation = Quaternion.Euler(_Rotate);
        Animator modelTemplateAnimator = modelTemplatePrefab.GetComponentInChildren<Animator>();

        // CullCompletely stops the animation whenever the renderers are not visible.
        modelTemplateAnimator.cullingMode = AnimatorCullingMode.CullCompletely;



        // Only the first SkinnedMeshRenderer found has its shadow and light-probe settings turned
        // off; the model must have one.
        SkinnedMeshRenderer SkiRenderer = modelTemplatePrefab.GetComponentInChildren<SkinnedMeshRenderer>();
        
        SkiRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        SkiRenderer.receiveShadows = false;
        SkiRenderer.useLightProbes = false;

        return modelTemplatePrefab;
    }

    public void LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(string _ModelName, Transform _Transform,
        Vector3 _Scale, Vector3 _Rotate, bool isChangeLayer)
    {
        StopCoroutine("LoadModelPrefabAndSet");
        // Runs as a coroutine because this variant waits for the model to become active before it
        // sets up the Animator.
        StartCoroutine(LoadModelPrefabAndSet(_ModelName, _Transform, _Scale, _Rotate, isChangeLayer));
    }

    private void LoadModelPrefab(string _ModelID, Transform _TargetTransform, Vector3 _Scale, Vector3 _Rotate)
    {
        string prefabPath = "CharacterModel/" + _ModelID + "/";
        GameObject modelTemplatePrefab = Instantiate(ResourceManager.Instance.LoadAsset(prefabPath + _ModelID)) as GameObject;
        Vector3 OriginalScale = modelTemplatePrefab.transform.localScale;

        modelTemplatePrefab.transform.SetParent(_TargetTransform);
        modelTemplatePrefab.transform.localPosition = Vector3.zero;
        modelTemplatePrefab.transform.localScale = OriginalScale;
        modelTemplatePrefab.transform.localRotation = Quaternion.Euler(_Rotate);
        Animator modelTemplateAnimator = modelTemplatePrefab.GetComponentInChildren<Animator>();

        // Unlike the coroutine version, Hero_In is set only if the instance is already active in
        // the hierarchy; otherwise it is skipped rather than waited for.
        if (modelTemplatePrefab.activeInHierarchy)
            modelTemplateAnimator.SetBool("Hero_In", true);

        modelTemplateAnimator.cullingMode = AnimatorCullingMode.CullCompletely;

        SkinnedMeshRenderer SkiRenderer = modelTemplatePrefab.GetComponentInChildren<SkinnedMeshRenderer>();
        SkiRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        SkiRenderer.receiveShadows = false;
        SkiRenderer.useLightProbes = false;
    }

    private IEnumerator LoadModelPrefabAndSet(string _ModelID, Transform _TargetTransform, Vector3 _Scale, Vector3 _Rotate,bool isChangeLayer )
    {
        string _PrefabPath = "CharacterModel/" + _ModelID + "/";
        GameObject NewCharacterModel = Instantiate(ResourceManager.Instance.LoadAsset(_PrefabPath + _ModelID)) as GameObject;
        Vector3 OriginalScale = NewCharacterModel.transform.localScale;

        NewCharacterModel.transform.SetParent(_TargetTransform);
        NewCharacterModel.transform.localPosition = Vector3.zero;
        NewCharacterModel.transform.localScale = OriginalScale;
        NewCharacterModel.transform.localRotation = Quaternion.Euler(_Rotate);
        Animator NewCharacterModelAnimator = NewCharacterModel.GetComponentInChildren<Animator>();

        // Waits frame by frame until the instance is active in the hierarchy, which depends on
        // _TargetTransform and its parents, before it touches the Animator.
        while (! NewCharacterModel.activeInHierarchy)
        {
            yield return null;
        }

        NewCharacterModelAnimator.cullingMode = AnimatorCullingMode.CullCompletely;

        SkinnedMeshRenderer SkiRenderer = NewCharacterModel.GetComponentInChildren<SkinnedMeshRenderer>();
        SkiRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        SkiRenderer.receiveShadows = false;
        SkiRenderer.useLightProbes = false;

        if (isChangeLayer)
        {
        	// Changes the layer of everything under _TargetTransform, but not of the target
        	// itself. This includes the new model and all its children.
        	ChangeLayersRecursively(_TargetTransform, "UI");
        }

		// Hero_In is set last, after the layer change, on an Animator that is now known to be
		// active.
		NewCharacterModelAnimator.SetBool("Hero_In",true);
    }

    private IEnumerator LoadModeAndSetPositionCoroutine(string _ModelName, Transform _Transform, Vector3 _Scale, Vector3 _Rotate, Action FinAction = null, List<bool> IsCanceledFlagList = null)
    {
        bool waiting = true;
        
        bool IsCanceled = false;
        if (IsCanceledFlagList != null)
        {
            IsCanceledFlagList.Add(IsCanceled);
        }

        ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () => { waiting = false; });

        while (waiting)
        {
            yield return null;
        }

        // As in the other level-based loaders, the loaded object is found by its bare model name.
        GameObject TmpObj = GameObject.Find(_ModelName);

        if (IsCanceledFlagList != null && IsCanceled == true)
        {
            Destroy(TmpObj);
        }
        else
        {
            TmpObj.name += "( Team Edit )";
            // The scale is saved before SetParent and restored after it, for the same reason as in
            // the prefab helpers.
            Vector3 TmpScale = TmpObj.transform.localScale;
            TmpObj.transform.SetParent(_Transform);
            TmpObj.transform.localPosition = Vector3.zero;
            TmpObj.transform.localRotation = Quaternion.Euler(_Rotate);
            TmpObj.transform.localScale = TmpScale;

            // The null check ends the wait if the object is destroyed in the meantime.
            while (TmpObj != null && ! TmpObj.activeInHierarchy)
            {
                yield return null;
            }

            Animator CharacterAnimator = TmpObj.GetComponentInChildren<Animator>();
            CharacterAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
            // Here Hero_In is fired as a trigger, while the other loaders set it as a bool.
            CharacterAnimator.SetTrigger("Hero_In");

            // If the new parent is on the UI layer, the model and all its descendants are moved to
            // UI as well.
            if( TmpObj.transform.parent.gameObject.layer == LayerMask.NameToLayer("UI") )
                ChangeLayer(TmpObj);

            SkinnedMeshRenderer SkiRenderer = TmpObj.GetComponentInChildren<SkinnedMeshRenderer>();
            SkiRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            SkiRenderer.receiveShadows = false;
            SkiRenderer.useLightProbes = false;
        }

        // FinAction runs only after the model has been set up, and the reference is dropped once
        // it has been used.
        if (FinAction != null)
        {
            if (IsCanceledFlagList != null && IsCanceled == true)
            {
                FinAction = null;
            } else
            {
                FinAction();
                FinAction = null;
            }
        }

        if( IsCanceledFlagList != null )
            IsCanceledFlagList.Remove(IsCanceled);
    }

    private void ChangeLayer(GameObject _Object)
    {
        // Includes the object itself, while ChangeLayersRecursively starts with the children of
        // its argument.
        _Object.layer = LayerMask.NameToLayer("UI");
        foreach (Transform m_Child in _Object.transform)
        {
            m_Child.gameObject.layer = LayerMask.NameToLayer("UI");
            if (m_Child.childCount > 0)
            {
                // Recursion is skipped for leaf children; their layer has already been set on the
                // line above.
                ChangeLayer(m_Child.gameObject);
            }
        }
    }

    public void ChangeLayersRecursively(Transform trans, string layer)
    {
        foreach (Transform child in trans)
        {
            // LayerMask.NameToLayer is looked up again for each child; any layer name can be
            // passed, not only UI.
            child.gameObject.layer = LayerMask.NameToLayer(layer);
            ChangeLayersRecursively(child, layer);
        }
    }
    /// <summary>
    /// 遊戲內特效清單.
    /// </summary>
    public enum FxList
    {
        /// <summary>
        /// 玩家攻擊打到東西
        /// </summary>

        FW_Beaten_001,

        /// <summary>
        /// 主堡爆炸
        /// </summary>
        FL_Explode_001
    }
}
