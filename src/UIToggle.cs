using UnityEngine;

/// <summary>
/// Empty behaviour; its Start and Update do nothing.
/// </summary>
public class UIToggle : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
