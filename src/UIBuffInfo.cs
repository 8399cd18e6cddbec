/*
 * Shows one ability bonus as an icon and a signed number. Initial stores the AbilitySetting and
 * then fills the text and the icon from it. DisTransparent switches both between opaque white and
 * 40 percent alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuffInfo : MonoBehaviour {

	[Header("Runtime Ref.")]
	public AbilitySetting				abilitySetting;

	[Header("Editor Ref.")]
	public RectTransform 				rectTransform;
	public Animator						animator;
	[Space(10)]
	public Image						imageComponent;
	public Text							textComponent;
	public Button						buttonComponent;

	public GameObject					coverObject;

	public void Initial(AbilitySetting _abilitySetting) {
		this.abilitySetting = _abilitySetting;

		InitialText();
		InitialImage();
	}
	public void DisTransparent(bool _value) {
		if( _value ) {
			imageComponent.color = Color.white;
			textComponent.color = Color.white;
		} else {
			imageComponent.color = new Color(1.0f,1.0f,1.0f,0.4f);
			textComponent.color = new Color(1.0f,1.0f,1.0f,0.4f);
		}
	}

	private void InitialText() {
		string msg = " ";
		switch( abilitySetting.id ) {
		case AbilitySetting.AbilityID.HP:
			// The format gives positive values a plus sign, negatives a minus and zero a space: 15
			// gives +15, -3 gives -3 and 0 gives a space.
			msg += abilitySetting.hp.ToString("+##;-##; ");
			break;
		case AbilitySetting.AbilityID.ATK:
			msg += abilitySetting.atk.ToString("+##;-##; ");
			break;
		case AbilitySetting.AbilityID.POISION_ATK:
			msg += abilitySetting.poisionAtk.ToString("+##;-##; ");
			break;
		case AbilitySetting.AbilityID.BURN_ATK:
			msg += abilitySetting.burnAtk.ToString("+##;-##; ");
			break;
		case AbilitySetting.AbilityID.CHARGE_ATK_LIMIT:
			msg += abilitySetting.chargeAtkLimit.ToString("+##;-##; ");
			break;
		case AbilitySetting.AbilityID.HEALING:
			msg += abilitySetting.healing.ToString("+##;-##; ");
			break;
		case AbilitySetting.AbilityID.REVIVING_HEALING:
			msg += abilitySetting.reviveHealing.ToString("+##;-##; ");
			break;
		// Any other id shows the text None.
		default:
			msg += AbilitySetting.AbilityID.None.ToString();
			break;
		}
		this.textComponent.text = msg;
		this.textComponent.transform.parent.gameObject.SetActive(true);
	}

	private void InitialImage() {
		// Lookup errors are swallowed, leaving the previous sprite in place.
		try {
			this.imageComponent.sprite = MonoSingleton<DataTable>.Instance.GetAdvancedSkillIcon((int)abilitySetting.id);
		} catch(System.Exception ex) {
			ex = null;
		}
	}
}
