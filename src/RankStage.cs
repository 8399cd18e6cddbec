using UnityEngine;

public class RankStage : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Player m_Player;
    public UIManager m_UIManager;
    public SceneManager m_SceneManager;
    public AudioManager m_AudioManager;
    public StageManager m_StageManager;
    public ModelManager m_ModelManager;
    public DataCenter m_DataCenter;
    public SocketNetManager m_SocketNetManager;

    public Animator m_SceneChangePageAnimator;
    public Animator m_UIChangePageAnimator;

    /// <summary>
    /// Awake sets this to true, and Update clears it once the enter triggers have been set.
    /// </summary>
    bool IsFirstTime = true;
    private void Awake()
    {
        m_Player = Player.Instance;
        m_UIManager = UIManager.Instance;
        m_SceneManager = SceneManager.Instance;
        m_AudioManager = AudioManager.Instance;
        m_StageManager = StageManager.Instance;
        m_ModelManager = ModelManager.Instance;
        m_DataCenter = DataCenter.Instance;
        m_SocketNetManager = SocketNetManager.Instance;

        IsFirstTime = true;
    }

    private void Start()
    {
        Debug.LogError("Wellcome to Rank Scene");
        m_UIManager.LoadUI(UIManager.UIList.UIRank);
    }

    private void Update()
    {
        // All four loaders must report complete before the enter animations are allowed to start.
        if (m_SceneManager.IsSceneLoadComplate() &&
            m_UIManager.IsUILoadComplete() &&
            m_AudioManager.IsLoadFlowComplete() &&
            m_ModelManager.IsModelLoadComplate())
        {
            Debug.LogError("loading finished");
            if (IsFirstTime)
            {
                // The flag is cleared here so these triggers are set only once while loading
                // stays complete.
                m_UIChangePageAnimator.SetTrigger("In_Ranking");
                m_SceneChangePageAnimator.SetTrigger("In_Rank");
                IsFirstTime = false;
            }
        }
    }
}
