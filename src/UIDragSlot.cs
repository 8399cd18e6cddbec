/*
 * Drop target that holds at most one item, namely its first child.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragSlot : MonoBehaviour, IDropHandler {

    public GameObject m_Item
    {
        get
        {
            if (transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Only an empty slot accepts a drop. It reparents the dragged item, then notifies
        // IHasChanged handlers up the hierarchy.
        if (!m_Item)
        {
            UIDragHandeler.m_ItemBeingDragged.transform.SetParent(transform);
            ExecuteEvents.ExecuteHierarchy<IHasChanged>(gameObject, null, (x, y) => x.HasChanged());
        }
    }
}
