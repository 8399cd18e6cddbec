/*
 * Selects m_WorldID through UISelectWorld when a pointer is released, unless the release ends a
 * drag or the button is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Packet;

public class UIWorldButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /* ** 以下為編輯器設定參考 ************/

    public UISelectWorld m_UISelectWorld;  

    public Animator m_ButtonAnimatorComponent;
    public GameObject m_LockImageObject;
    public Button m_ButtonComponent;

    // 按鈕連結的地圖ID
    public string m_WorldID;

    private Player m_Player;

    // ------------------------
    void Awake()
    {
        m_Player = Player.Instance;
    }

    void OnEnable()
    {
    }

    public void PlaySE(int _SEIndex)
    {
        // Takes a one-based index and passes it on zero-based, so PlaySE(1) plays flow sound
        // effect 0.
        AudioManager.Instance.PlayFlowSE(_SEIndex - 1);
    }

    public void OnPointerUp(PointerEventData _EventData)
    {
        if (_EventData.dragging)
        {
            return;
        }
        if (m_ButtonComponent.interactable)
        {
            m_UISelectWorld.SelectWorld(m_WorldID);
        }
    }

    public void OnPointerDown(PointerEventData _EventData)
    {
    }
}
