/*
 * Unity component holding a character's stats, type, race, rarity and main-character flag, plus
 * its current model, whose Animator is triggered to play the attack.
 */
using UnityEngine;

[System.Serializable]
public class SubCharacter : MonoBehaviour {

    public string Name;
    public string ModelID;
    public int HealthPoint;
    public int AttackPoint;
    public int ActionPoint;
    public float LuckyPoint;
    public TypeList CharacterType; //character type
    public Race CharacterRace;     //character race
	public Rarity CharacterRarity; //character rare
	public bool IsMainCharacter;   //is the main chracter
	
    public GameObject m_CurrentModel;

    public void Attack()
    {
        // Requires m_CurrentModel to be assigned and to carry an Animator whose controller has an
        // "Attack" trigger parameter.
        m_CurrentModel.GetComponent<Animator>().SetTrigger("Attack");
    }
}
