/*
 * Holds the shop panel's animator reference for other lobby code to drive.
 */
using UnityEngine;

public class SceneLobbyShopPanel : MonoBehaviour {
    public Animator m_PanelAnimator;
}
