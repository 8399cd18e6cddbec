using UnityEngine;

/// <summary>
/// Holds the effect animator, the orb and a delay turn count.
/// </summary>
public class OrbEffect : MonoBehaviour
{

    public Animator m_EffAnimator;
    public OrbSE m_OrbSE;
    public int m_CurrentDelayturn;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void PlayOpenEffect()
    {

    }
}
