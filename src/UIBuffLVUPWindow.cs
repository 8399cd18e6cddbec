/*
 * Shows a level-up message window. The AbilitySetting overload of Initial builds the text by
 * reflection and passes it to the string overload, which sets the font and text. A disposable
 * window opens itself in Start and destroys itself once the animator is back in Idle after
 * closing; a non-disposable one opens on each Initial call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UIBuffLVUPWindow : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public AbilitySetting abilitySetting;

    [Header("Editor Ref.")]
    public RectTransform rectTransform;

    public Animator windowAnimator;

    public Text levelUpMsgTextComponent;

    [Header("Editor Param.")]
    public bool isDisposable = false;

    public void Initial(AbilitySetting _displayAbilitySetting)
    {
        abilitySetting = _displayAbilitySetting;
        string toShow = " ";

        // Walks the public properties in the order reflection returns them, keeping only int
        // properties other than id whose value is non-zero; e.g. hp 5 and atk -3 give " HP+5 ATK-3
        // ".
        List<PropertyInfo> properties = new List<PropertyInfo>(typeof(AbilitySetting).GetProperties());
        foreach (var it in properties)
        {
            if (it.PropertyType == typeof(int))
            {
                if (it.Name == "id")
                    continue;

                int rate = (int)it.GetValue(_displayAbilitySetting, null);
                if (rate == 0)
                    continue;

                switch (it.Name)
                {
                    case "hp":
                        toShow += "HP";
                        break;
                    case "atk":
                        toShow += "ATK";
                        break;
                    case "poisionAtk":
                        toShow += LanguageParser.GetText("SkillPoison");
                        break;
                    case "burnAtk":
                        toShow += LanguageParser.GetText("SkillBurn");
                        break;
                    case "chargeAtkLimit":
                        toShow += LanguageParser.GetText("SkillCharge");
                        break;
                    case "healing":
                        toShow += LanguageParser.GetText("SkillHP");
                        break;
                    case "reviveHealing":
                        toShow += "ReviveHealing";
                        break;
                    default:
                        // Unmapped properties show their raw property name.
                        toShow += it.Name;
                        break;
                }
                // Positive values get a plus sign and negatives a minus; the zero section is never
                // used because zeros are skipped above.
                toShow += rate.ToString("+##;-##; ");
                toShow += " ";
            }
        }

        Initial(toShow);
    }

    public void Initial(string _levelUpMsg)
    {
        // Initial font
        LanguageParser.GetCurrentFont(levelUpMsgTextComponent);

        // Initial message
        levelUpMsgTextComponent.text = _levelUpMsg;

        // Execute with window appear animation
        if (!isDisposable)
            ShowWindow();
    }

    /// <summary>
    /// Disposable windows open here instead of in Initial.
    /// </summary>
    private void Start()
    {
        // Execute with window appear animation
        if (isDisposable)
            ShowWindow();
    }

    private void ShowWindow()
    {
        windowAnimator.SetBool("InOut", true);
    }

    public void CloseWindow()
    {
        windowAnimator.SetBool("InOut", false);
        if (isDisposable)
            StartCoroutine(WaitDestoryWindowCoroutine());
    }

    private IEnumerator WaitDestoryWindowCoroutine()
    {
        // Polls layer 0 each frame, so the object is destroyed only after the close animation has
        // returned to Idle.
        while (!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            yield return null;

        Destroy(gameObject);
    }
}
