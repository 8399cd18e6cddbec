/*
 * A component holding one public flag that records whether it has been triggered.
 */
using UnityEngine;

public class SkillTriggerBase : MonoBehaviour {
	public bool Triggered = false;
}
