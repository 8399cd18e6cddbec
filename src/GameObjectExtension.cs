/*
 * Sets a GameObject's layer and, recursively through its Transform children, every descendant's
 * layer.
 */
using UnityEngine;

public static class GameObjectExtension {
    public static void SetLayerRecursively(this GameObject go, int layer) {
        go.layer = layer;

        foreach (Transform item in go.transform) {
            item.gameObject.SetLayerRecursively(layer);
        }
    }
}
