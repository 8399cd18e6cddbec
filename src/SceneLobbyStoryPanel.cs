/*
 * On disable, resets the map root's local position to the origin and destroys all its children, so
 * the next showing starts from an empty, unshifted root.
 */
using UnityEngine;

public class SceneLobbyStoryPanel : MonoBehaviour {
    public Transform m_MapRootTransform;
    public Animator m_PanelAnimator;
    private void OnDisable() {
        ResetMapRootPos();
        ReleaseMap();
    }

    private void ResetMapRootPos() {
        m_MapRootTransform.transform.localPosition = new Vector3(0, 0, 0);
    }

    private void ReleaseMap() {
        foreach (Transform _map in m_MapRootTransform) {
            Destroy(_map.gameObject);
        }
    }
}
