/*
 * Holds the lobby's panel references and a saved copy of scene render settings. Reset copies the
 * current global RenderSettings into the serialized fields. Awake writes them back when the lobby
 * loads and then hands this root object to the scene manager.
 */
using UnityEngine;

public class LobbySceneRoot : MonoBehaviour {
    public Animator m_ChangePageAnimator;
    public Camera m_SceneCamera;

    /// <summary>
    /// The panel components are only stored here and this class never calls them, so other code
    /// reaches each panel through this root.
    /// </summary>
    public SceneLobbyMainPanel m_MainPanel;
    public SceneLobbyTeamPanel m_TeamPanel;
    public SceneLobbyStoryPanel m_StoryPanel;
    public SceneLobbyVersusPanel m_VersusPanel;
    public SceneLobbyGachaShowPanel m_GachaShowPanel;
    public SceneLobbyShopPanel m_ShopPanel;
    public SceneLobbyTeamEditPanel m_TeamEditPanel;
    [Header("Editor Ref.")]
    public UICoinTree[] coinTreeAry;

    #region RenderSettings Param
    [Header("RenderSettings")]
    public Material m_Skybox;

    public Light m_Sun;

    public Color m_AmbientLight;
    public float m_AmbientIntensity;

    public float m_ReflectionSources;
    public int m_RelectionSourceResolution;
    public float m_ReflectionIntensity;
    public int m_ReflectionBounces;

    public float m_RealtimeResolution;
    public bool m_PrecomputedRealtimeGI;

    public bool m_Fog;
    public Color m_FogColor;
    public FogMode m_FogMode;
    public float m_FogStartDistance;
    public float m_FogEndDistance;
    public float m_FogDensity;

    public float m_HaloStrength;
    public float m_FlareFadeSpeed;
    public float m_FlareStrength;
    #endregion

    /// <summary>
    /// Unity calls this in the editor when the component is added or reset. The saved values
    /// therefore come from whatever scene settings were active at that moment, not from a running
    /// build.
    /// </summary>
    private void Reset() {
        m_Skybox = RenderSettings.skybox;

        m_AmbientLight = RenderSettings.ambientLight;
        m_AmbientIntensity = RenderSettings.ambientIntensity;

        m_RelectionSourceResolution = RenderSettings.defaultReflectionResolution;
        m_ReflectionIntensity = RenderSettings.reflectionIntensity;
        m_ReflectionBounces = RenderSettings.reflectionBounces;

        m_Fog = RenderSettings.fog;
        m_FogColor = RenderSettings.fogColor;
        m_FogDensity = RenderSettings.fogDensity;
        m_FogMode = RenderSettings.fogMode;
        m_FogStartDistance = RenderSettings.fogStartDistance;
        m_FogEndDistance = RenderSettings.fogEndDistance;

        m_HaloStrength = RenderSettings.haloStrength;
        m_FlareFadeSpeed = RenderSettings.flareFadeSpeed;
        m_FlareStrength = RenderSettings.flareStrength;
    }

    /// <summary>
    /// RenderSettings is global and the scene shown before may have changed it. Reapplying the
    /// saved values restores the lobby's skybox, ambient colour, reflection and fog values, and
    /// halo and flare settings.
    /// </summary>
    private void Awake() {
        RenderSettings.skybox = m_Skybox;

        RenderSettings.ambientLight = m_AmbientLight;
        RenderSettings.defaultReflectionResolution = m_RelectionSourceResolution;
        RenderSettings.reflectionIntensity = m_ReflectionIntensity;
        RenderSettings.reflectionBounces = m_ReflectionBounces;

        RenderSettings.fog = m_Fog;
        RenderSettings.fogColor = m_FogColor;
        RenderSettings.fogDensity = m_FogDensity;
        RenderSettings.fogStartDistance = m_FogStartDistance;
        RenderSettings.fogEndDistance = m_FogEndDistance;

        RenderSettings.haloStrength = m_HaloStrength;
        RenderSettings.flareFadeSpeed = m_FlareFadeSpeed;
        RenderSettings.flareStrength = m_FlareStrength;

        // The scene manager's Release runs before this object is stored as the current scene
        // object and parented under the manager's transform, so the manager ends up holding this
        // root.
        MonoSingleton<SceneManager>.Instance.Release();
        MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject = gameObject;
        transform.SetParent(MonoSingleton<SceneManager>.Instance.transform);
    }
}
