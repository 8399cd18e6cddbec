/*
 * Holds an icon image and an amount text; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusIcon : MonoBehaviour {
	public Image m_IconImage = null;
	public Text m_AmountText = null;

	void Start()
	{
	}

	void Update()
	{

	}
}
