/*
 * On enable, fires Hero_In on the first Animator found in this object or its children, if there is
 * one.
 */
using UnityEngine;

public class SceneLobbyMainBoat : MonoBehaviour {
    private void OnEnable() {
        if (GetComponentInChildren<Animator>() != null) {
            GetComponentInChildren<Animator>().SetTrigger("Hero_In");
        }
    }
}
