/*
 * Holds the role-change animator and captain position for other code.
 */
using UnityEngine;

public class SceneLobbyTeamEditPanel : MonoBehaviour {
    public Animator m_ChangeRoleAnimator;
    public Transform m_CaptainTranform;
}
