/*
 * Keeps a Text showing the localized string for m_TextKey in the UIManager's current language
 * font. Awake subscribes to LanguageParser.OnLanguageChanged and OnDestroy unsubscribes, so each
 * language change re-runs the refresh. Start does the first refresh directly. When
 * IsFixedLabelWidth is set, FixedLabel is widened to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextReceiver : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Text m_TextComponent;

    [Header("Editor Param.")]
    public string m_TextKey;

    [Tooltip("是否使用長寬增減標籤")]
    public bool IsFixedLabelWidth = false;

    [Tooltip("調整寬度的圖像標籤, 如有勾選IsFixedLabelWidth才會需要")]
    public Image FixedLabel;

    [Header("Runtime Ref.")]
    [Header("Runtime Param.")]
    public string m_CurrentText = string.Empty;
    public int m_CurrentTextSize;


    void Reset()
    {
        m_TextComponent = this.gameObject.GetComponent<Text>();
    }


    void Awake()
    {
        // Pairing this subscription with the removal in OnDestroy keeps destroyed components out
        // of the static event's handler list.
        LanguageParser.OnLanguageChanged += this.RefreshText;
        if (m_TextComponent == null)
        {
            m_TextComponent = this.gameObject.GetComponent<Text>();
        }
    }

    void Start()
    {
        RefreshText();
    }


    void OnDestroy()
    {
        LanguageParser.OnLanguageChanged -= this.RefreshText;
    }

    //事件版
    public void RefreshText(System.Object _Sender , System.EventArgs _EventArg)
    {         
        m_CurrentText = LanguageParser.GetText(this.m_TextKey);
     
        if (m_TextComponent != null)
        {
            m_TextComponent.text = m_CurrentText;
            m_TextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        }
      

        if (IsFixedLabelWidth)
        {
            // The label is made 50 units wider than the text's preferred width, so a preferred
            // width of 120 gives 170; its height is unchanged.
            FixedLabel.rectTransform.sizeDelta = new Vector2(m_TextComponent.preferredWidth + 50, FixedLabel.rectTransform.sizeDelta.y);
        }
    }

    //  呼叫版
    public void RefreshText()
    {
        m_CurrentText = LanguageParser.GetText(this.m_TextKey);

        m_TextComponent.text = m_CurrentText;
        m_TextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;

        // Clears the font's cached glyph info and requests the new string's characters, then tells
        // the Text its font texture changed so glyphs from the new language render.
        m_TextComponent.font.characterInfo = null;
        m_TextComponent.font.RequestCharactersInTexture(m_TextComponent.text, m_TextComponent.fontSize, m_TextComponent.fontStyle);
        m_TextComponent.FontTextureChanged();

        if (IsFixedLabelWidth)
        {
            FixedLabel.rectTransform.sizeDelta = new Vector2(m_TextComponent.preferredWidth + 50, FixedLabel.rectTransform.sizeDelta.y);          
        }
    }
} 
