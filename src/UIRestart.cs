using UnityEngine;

/// <summary>
/// Restart has no behaviour here; calling it changes nothing.
/// </summary>
public class UIRestart : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
    
	public void Restart ()
	{
	}
}
