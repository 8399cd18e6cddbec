/*
 * Holds editor-assigned prefabs for the product and present preview windows.
 */
using UnityEngine;

public class PageCollection : MonoBehaviour {

    public UIProductPreviewWindow uIProductPreviewWindowPrefab;
    public UIPresentPreviewWindow uIPresentPreviewWindowPrefab;
}
