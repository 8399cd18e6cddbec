/*
 * Lets a UI item follow the pointer. The static m_ItemBeingDragged tells a UIDragSlot which object
 * was dropped on it. An item that no slot took goes back to its start position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class UIDragHandeler : MonoBehaviour,
    IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public static GameObject m_ItemBeingDragged;
    private Vector3 m_StartPosition;
    private Transform m_StartParent;

    public void OnBeginDrag(PointerEventData _EventData)
    {
        m_ItemBeingDragged = gameObject;
        m_StartPosition = transform.position;
        m_StartParent = transform.parent;
        // Turning off raycast blocking lets the slot under the dragged item receive the drop. This
        // needs a CanvasGroup on the same object.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData _EventData)
    {
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData _EventData)
    {
        m_ItemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        if (transform.parent == m_StartParent)
            transform.position = m_StartPosition;
    }
}
