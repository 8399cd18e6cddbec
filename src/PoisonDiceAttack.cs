/*
 * Adds nothing to Landmine, so it behaves exactly like a landmine.
 */
using UnityEngine;

public class PoisonDiceAttack : Landmine
{

}
