/*
 * Holds boat-list and animator references, and Initial has an empty body.
 */
using UnityEngine;

public class SceneLobbyTeamPanel : MonoBehaviour {
    public UITeamBoatList m_TeamBoatList;
    public Animator m_PanelAnimator;
    public void Initial() {

    }
}
