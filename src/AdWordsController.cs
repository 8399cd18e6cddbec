/*
 * Attaches to a game object but does no work: both of its methods have empty bodies.
 */
using UnityEngine;

public class AdWordsController : MonoBehaviour {
	void Start () {
	}

	private void StartUpApk_Event() {
	}
}
