/*
 * Holds an animator and an object reference; Start and ShowHowToPlay have empty bodies.
 */
using UnityEngine;


public class UIHowToPlay : MonoBehaviour
{

	private Animator m_Animator;

  	private GameObject m_Object;

	private void Start()
	{
	}

	public void ShowHowToPlay()
	{
	}

}
