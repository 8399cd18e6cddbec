/*
 * Stores a monster ID string on a GameObject, defaulting to "none".
 */
using UnityEngine;

public class AssignMonster : MonoBehaviour {
    public string monstrID = "none";
}
