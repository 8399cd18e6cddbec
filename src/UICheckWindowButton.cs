/*
 * Runs the ConfirmAction that UICheckWindow assigned whenever this button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheckWindowButton : MonoBehaviour {

    public Text m_TextComponent;
    public ConfirmAction myConfirmAction;

    public delegate void ConfirmAction();

    public void ClickButton()
    {
       myConfirmAction();
    }
}
