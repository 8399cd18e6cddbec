/*
 * Holds Inspector references to the image and text widgets of a role info card, with no logic of
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Packet;

public class UIRoleInfo : MonoBehaviour
{
	public Image m_Icon;					/**< 角色頭像*/
	public Text m_StarText;					/**< 角色星級*/
	public Text m_CostText;					/**< 角色payload*/
	public Text m_HealthText;				/**< 角色生命值*/
	public Text m_AttackText;				/**< 角色攻擊力*/
	public Text m_ActiveText;				/**< 主動技能名稱*/
	public Text m_ActiveContentText;		/**< 主動技能內容*/
	public Text m_PassiveText;				/**< 被動技能名稱*/
	public Text m_PassiveContentText;		/**< 被動技能內容*/
}
