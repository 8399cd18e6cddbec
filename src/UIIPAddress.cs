using UnityEngine;
using UnityEngine.UI;

public class UIIPAddress : MonoBehaviour 
{
    public Text m_text;
    
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Refreshed every frame, so a changed address shows without a reload.
        m_text.text = "IP: " + Network.player.ipAddress;
	}
}
