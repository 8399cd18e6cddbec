/*
 * Sets the Hero_In flag on the first child's Animator whenever this object is enabled.
 */
using UnityEngine;

public class ModelEnabler : MonoBehaviour {

	void OnEnable()
	{
		Animator anim = transform.GetChild(0).GetComponentInChildren<Animator>();
		if(anim != null)
		{
			anim.SetBool("Hero_In", true);
		}
	}
}
