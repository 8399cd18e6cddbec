using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a stage's effect prefab: the in/out effects that the stage loads into the effect pool.
/// </summary>
public class AssignEffect : MonoBehaviour
{
    public List<EffectContain> m_InOutEffect = new List<EffectContain>();
}
