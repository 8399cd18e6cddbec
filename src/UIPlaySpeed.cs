using UnityEngine;

/// <summary>
/// Holds only an animator reference and has no behaviour of its own.
/// </summary>
public class UIPlaySpeed : MonoBehaviour
{
    public Animator ac;
    // Use this for initialization
    void Start ()
    {
    }
 
    // Update is called once per frame
    void Update ()
    {
    }
}
