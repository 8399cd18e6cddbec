/*
 * When Awake runs, fills a download tip panel from an XML file in the current language's
 * Downloadtips folder. Each child element of the root becomes a name-to-text entry. TitleName goes
 * to the title, and Information01, Information02 and so on go to the listed text components in
 * order, all in the current language font.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class UIDownloadTip : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Text titleTextComponent;

    [Header("Editor Param.")]
    public string fileName;
    public List<Text> infomationTextComponentList = new List<Text>();

    private void Awake()
    {
        // if there is no assign file name , then get out
        if (string.IsNullOrEmpty(fileName))
            return;

        // get xml data
        TextAsset textAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage + "/Downloadtips/" + fileName + ".xml") as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        // Keeps the loader from fetching external DTDs or entities.
        xmlDoc.XmlResolver = null;
        try
        {
            // A failed load, including a null asset, is caught and leaves every text unchanged.
            xmlDoc.LoadXml(textAsset.text);
        }
        catch (System.Exception)
        {
            return;
        }

        // parse xml data into dictionary
        Dictionary<string, string> textToShowDic = new Dictionary<string, string>();

        // A repeated element name makes Add throw, and a missing TitleName throws below.
        foreach (XmlNode examination in xmlDoc.DocumentElement)
            if (examination.NodeType == XmlNodeType.Element)
                textToShowDic.Add(examination.Name, examination.InnerText);

        // initial title
        titleTextComponent.text = textToShowDic["TitleName"];
        titleTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;

        // initial infomation
        for (int i = 0; i < infomationTextComponentList.Count; ++i)
        {
            // Index 0 maps to "Information01"; a key with no matching element leaves that text as
            // it was.
            string quest = "Information" + (i + 1).ToString("00");
            if (textToShowDic.ContainsKey(quest))
            {
                infomationTextComponentList[i].text = textToShowDic[quest];
                infomationTextComponentList[i].font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            }
        }
    }
}
