/*
 * A toggle for one language. On Awake it turns itself on if its language is current.
 * SwitchLanguage makes that language current, stores its font, saves it as the player's last
 * choice, and has the UI manager reload text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageButton : MonoBehaviour 
{		
	#region Runtime Ref.
	[Header("Runtime Ref.")]
	public UIManager	m_UIManager;

	#endregion
		
	#region Editor Reg.
	[Header("Editor Reg.")]
	public Toggle					m_ToggleComponent;

	#endregion
		
	#region Editor Ref. Param.
	[Header("Editor Param.")]
	public SystemLanguage	m_PresentLang;
	public Font				m_LangUseFont;
	#endregion
	
	
	private void Awake()
	{
		m_UIManager = MonoSingleton<UIManager>.Instance;

        if(m_UIManager.m_CurrentLanguage == m_PresentLang)
        {
			m_ToggleComponent.isOn = true;
		}
	}
	
	
	public void SwitchLanguage()
	{
        // The sound plays only on an actual change, not when the current language is selected
        // again.
        if (MonoSingleton<UIManager>.Instance.m_CurrentLanguage != m_PresentLang)
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);

        MonoSingleton<UIManager>.Instance.m_CurrentLanguage = m_PresentLang;
        MonoSingleton<UIManager>.Instance.m_CurrentLangFont = m_LangUseFont;//關卡使用
        MonoSingleton<Player>.Instance.m_LocalData.m_LastSelectLanguage = m_PresentLang;
        m_UIManager.m_LanguageParser.SwitchLanguage();
        m_UIManager.ChangeLanguage(m_PresentLang);

	}
}
