using UnityEngine;

/// <summary>
/// Starts a skill when player touches character icon
/// </summary>
public class TriggerOnCharacterIconTouched : SkillTriggerBase
{
}
