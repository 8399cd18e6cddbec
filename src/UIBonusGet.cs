/*
 * Holds the image that a bonus-pickup display shows; UIBattle sets its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusGet : MonoBehaviour {
	
	public Image m_BonusGetImage;

}
