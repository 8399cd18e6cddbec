/*
 * Relays drop and click calls to inspector-configured events; OnDrop forwards the dropped
 * UIDragAndDrop item, while OnClick ignores its GameObject argument.
 */
using UnityEngine;
using UnityEngine.Events;

public class DropDetect : MonoBehaviour
{
    [SerializeField]
    DropEvent onDrop = new DropEvent();

    [SerializeField]
    UnityEvent onClick = new UnityEvent();

    public void OnDrop(UIDragAndDrop dropItem)
    {
        onDrop.Invoke(dropItem);
    }

    public void OnClick(GameObject go)
    {
        onClick.Invoke();
    }

    [System.Serializable]
    private class DropEvent : UnityEvent<UIDragAndDrop>{}
}
