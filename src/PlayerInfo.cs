/*
 * Plain stat record holding integer health, attack, speed and patience values and a float defense
 * multiplier.
 */
#pragma warning disable 1591

public class PlayerInfo
{
    public int maxHealthPoint;
    public int attackPoint;
    public int speedPoint;
    public int patiencePoint;

    public float defenseMultiple;
}
