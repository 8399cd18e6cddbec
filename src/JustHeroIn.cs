/*
 * Sets the animator's Hero_In flag whenever this component starts or is re-enabled.
 */
using UnityEngine;

public class JustHeroIn : MonoBehaviour
{
    public Animator HeroTrigger;

    void Start()
    {
        HeroTrigger.SetBool("Hero_In", true);
    }

    void OnEnable()
    {
        HeroTrigger.SetBool("Hero_In", true);
    }
}
