/*
 * Shows one owned role as a costume button. Initial stores the role, turns the selected mark on
 * when the role is the current team captain, and sets the title from the role's language file.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UICostumeButton : MonoBehaviour
{
	#region Runtime Ref.
	[Header("Runtime Ref.")]
	public Packet.UserRole heroData;
	#endregion

	#region Editor Ref.
	[Header("Editor Ref.")]
	public RectTransform		rectTransform;
	public Button				buttonComponent;
	public Text					titleTextComponent;
	public GameObject			selectedMarkObject;
	#endregion


	
	public void Initial( Packet.UserRole _heroData )
	{
		heroData = _heroData;
		
		InitialSelectedMark();
		InitialTitle();
    }

    private void InitialSelectedMark()
	{
		selectedMarkObject.SetActive( MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.captain == heroData.role_code );
    }

	private void InitialTitle()
	{
		try {
			string folder = "/Character/";
			string path = IDConverter.GetStringID(heroData.role_code);
			Dictionary<string, string> dict = LanguageParser.LoadLangXML(folder + path);
			// Any failure while loading the file, or a missing CostumeName key, is swallowed, and
			// the title keeps its previous text.
			titleTextComponent.text = dict["CostumeName"];
		} catch (System.Exception) {
		}
    }

    public void Select()
    {
    }

}
