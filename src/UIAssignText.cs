/*
 * At Start, looks up the localized string for id and writes it into this object's Text, skipping
 * objects without one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAssignText : MonoBehaviour {

    [SerializeField]
    private string id;

    // Use this for initialization
    void Start()
    {
        UnityEngine.UI.Text label = gameObject.GetComponent<UnityEngine.UI.Text>();

        if (label != null)
        {
            LanguageParser.GetCurrentFont(label);
            label.text = LanguageParser.GetText(id);
        }

    }
}
