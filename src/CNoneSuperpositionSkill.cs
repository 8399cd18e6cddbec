/*
 * Serializable skill record tying a player and a character to a base value plus a list of extra
 * values that totalValue adds together.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CNoneSuperpositionSkill
{
    public PlayerCharacter player;
    public Character role;
    public int value;
    public List<int> values = new List<int>();

    public bool isActive;
    public bool isEffShow;
    
    /// <summary>
    /// Recomputed on each read: value 5 with values {2, 3} gives 10, and an empty list gives just
    /// value.
    /// </summary>
    public int totalValue
    {
        get
        {
            int total = value;
            foreach (var entry in values)
            {
                total += entry;
            }
            return total;
        }
    }
}
