/*
 * Holds the versus panel's animator reference for other lobby code.
 */
using UnityEngine;

public class SceneLobbyVersusPanel : MonoBehaviour {
    public Animator m_PanelAnimator;
}
