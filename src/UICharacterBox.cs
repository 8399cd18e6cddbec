/*
 * Empty component that UICharacter looks up in its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterBox : MonoBehaviour {


}
