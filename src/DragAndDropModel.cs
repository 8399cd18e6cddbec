/*
 * Lets a pointer carry this object. On press it records its parent and local position, reparents
 * under root at full scale and snaps to the pointer. Each drag follows the pointer in x and y. On
 * release it returns to the saved parent and local position, then raycasts at the pointer for a
 * DropDetect collider. UnityEvents are raised on press, drag and release so other components can
 * react.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragAndDropModel : MonoBehaviour, IPointerClickHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public string targetPanelName = "none";
    public GameObject root;
    public Camera camera;
    public UnityEvent onDropOnTarget = new UnityEvent();

    public UnityEvent onDrag = new UnityEvent();
    public UnityEvent onPointerUp = new UnityEvent();
    public UnityEvent onPointerDown = new UnityEvent();


    private Transform _defaultParent;
    private Vector3 _defaultPos = Vector3.zero;
    private int _dropItemIdx;

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("BTN CLICK!");
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Reads Input.mousePosition rather than the event data, and keeps the current z so the
        // object stays at its depth.
        Vector3 worldPosition = camera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(worldPosition.x, worldPosition.y, transform.position.z);
        if (onDrag != null) { onDrag.Invoke(); }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // 按下時，先把大小調整到正常時的大小(不然會變小),並記錄下來時的 position/parent，然後接到root上變大。
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // Recorded before reparenting, because afterwards root would be saved as the parent to
        // return to.
        _defaultParent = transform.parent;
        _defaultPos = transform.localPosition;

        transform.SetParent(root.transform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        // 拖曳時，跟隨手指
        Vector3 worldPosition = camera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(worldPosition.x, worldPosition.y, transform.position.z);
        onPointerDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onPointerUp.Invoke();
        // 放開時，接回原來的位置，並還原大小
        transform.SetParent(null, true);
        transform.SetParent(_defaultParent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        transform.localPosition = _defaultPos;

        // 發射射線
        Vector3 worldPos = camera.ScreenToWorldPoint(Input.mousePosition);
        // With a zero direction, the ray hits only colliders that contain the point.
        RaycastHit2D ht = Physics2D.Raycast(worldPos, Vector2.zero);

        if (ht.collider != null)
        {
            DropDetect dt = ht.collider.gameObject.GetComponent<DropDetect>();
            if (dt != null)
            {
                return;
            }
        }
    }
}
