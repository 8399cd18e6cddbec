/*
 * Lets a UI element be dragged under the pointer and dropped onto a 2D collider target. On pointer
 * down it saves its parent and local position, reparents to root and follows the mouse in world
 * space through camera. On pointer up it returns to the saved parent and position, then raycasts
 * at the release point and hands itself to any DropDetect found there. OnPointerDown must run
 * before OnPointerUp so that the saved parent is set.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

public class UIDragAndDrop : Selectable,
    IPointerClickHandler, IDragHandler,
    IPointerDownHandler, IPointerUpHandler
{
    public GameObject root;
    public Camera camera;
    private Vector3 _defaultPos = Vector3.zero;
    private Transform _defaultParent;
    public string targetPanelName = "none";

    private int _dropItemIdx;

    public UnityEvent onDropOnTarget = new UnityEvent();
    public UnityEvent onDrag = new UnityEvent();
    public UnityEvent onPointerUp = new UnityEvent();
    public UnityEvent onPointerDown = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("BTN CLICK!");
    }

    public void OnDrag(PointerEventData eventData)
    {
        var pos = camera.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the element's current z, so only x and y follow the pointer and the camera's depth
        // value is discarded.
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        if (onDrag != null)
            onDrag.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        _defaultParent = transform.parent;
        _defaultPos = transform.localPosition;

        transform.SetParent(root.transform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        var pos = camera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        onPointerDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onPointerUp.Invoke();

        transform.SetParent(null);
        transform.SetParent(_defaultParent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        transform.localPosition = _defaultPos;

        var pos = camera.ScreenToWorldPoint(Input.mousePosition);
        // A zero direction turns the raycast into a point test at the release position.
        var hit = Physics2D.Raycast(pos, Vector2.zero);

        if (hit.collider != null)
        {
            var dropDetect = hit.collider.gameObject.GetComponent<DropDetect>();
            if (dropDetect != null)
            {
                dropDetect.OnDrop(this);
            }
        }
    }
}
