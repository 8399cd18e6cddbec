/*
 * Loads localized strings from XML text assets under "LanguageData/<current language>/". Each
 * child element of the root supplies a key (its tag name) and a value (its inner text).
 * SwitchLanguage rebuilds the shared static text table from the language's System file and then
 * raises OnLanguageChanged, so listeners read the new strings. GetText and GetCurrentFont serve UI
 * code from that table and from UIManager's current font. The other static readers parse a
 * per-entity file on every call into a throwaway dictionary, return selected fields and keep no
 * state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;

public class LanguageParser
{
    public UIManager m_UImanager;
    /// <summary>
    /// Shared by all instances and by the static readers. It stays null until the first
    /// SwitchLanguage and is replaced with a new dictionary on each switch rather than cleared.
    /// </summary>
    public static Dictionary<string, string> m_TextDictionary;
    /// <summary>
    /// Static, so subscribers are held until they unsubscribe. It is raised only after the table
    /// has been rebuilt.
    /// </summary>
    public static event EventHandler OnLanguageChanged;

    /// <summary>
    /// load需要使用的文件（目前只需要System下的文件）
    /// </summary>
    private void LoadAssets()
    {
        // Uses the instance's m_UImanager, which must be assigned before SwitchLanguage is called.
        // A language whose ToString is "X" loads "LanguageData/X/System/X.xml". If the asset is
        // missing or is not a TextAsset, tx is null and reading tx.text throws.
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + m_UImanager.m_CurrentLanguage.ToString() + "/System/" + m_UImanager.m_CurrentLanguage.ToString() + ".xml") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);

        m_TextDictionary = new Dictionary<string, string>();
        // The loop casts every child of the root to XmlElement, so the root must hold only
        // elements; a comment node there would fail the cast.
        foreach (XmlElement xx in doc.DocumentElement)
        {
            // Repeated tag names do not throw here. Later values are appended in parentheses, so
            // <A>x</A><A>y</A> yields "x(y)".
            if (m_TextDictionary.ContainsKey(xx.Name))
            {
                m_TextDictionary[xx.Name] = m_TextDictionary[xx.Name] + "(" + xx.InnerText + ")";
            }
            else
            {
                m_TextDictionary.Add(xx.Name, xx.InnerText);	
            }
        }
    }
    /// <summary>
    /// 開始switch
    /// </summary>
    public void SwitchLanguage()
    {
        // Loading comes first so that handlers calling GetText during the event already see the
        // new language.
        LoadAssets();
        if (OnLanguageChanged != null)
        {
            OnLanguageChanged(this, EventArgs.Empty);
        }
    }
    /// <summary>
    /// 取得字體
    /// </summary>
    /// <param name="_refTextComponent"></param>
    public static void GetCurrentFont(Text _refTextComponent)
    {
        // Compares first and assigns only when the font differs, so calling this on every refresh
        // leaves components that already use the right font untouched.
        if (_refTextComponent.font != MonoSingleton<UIManager>.Instance.m_CurrentLangFont)
        {
            _refTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        }
    }
    /// <summary>
    /// 依照ID來取得字型內容
    /// </summary>
    /// <param name="_TextKey"></param>
    /// <returns></returns>
    public static string GetText(string _TextKey)
    {
        // A missing table or key yields the key wrapped in hashes, e.g. "#DrawAgain#", so an
        // untranslated key shows on screen instead of throwing.
        if (m_TextDictionary != null && m_TextDictionary.ContainsKey(_TextKey))
        {
            return m_TextDictionary[_TextKey].ToString();
        }
        else
        {
            return "#" + _TextKey + "#";
        }
    }
    /// <summary>
    /// 讀取角色皮膚切換的名稱
    /// </summary>
    /// <param name="_CharacterID"></param>
    /// <returns></returns>
    public static string[] GetCharacterData(string _CharacterID)
    {
        // Unlike the Item, Product, Dice, Orb and Other readers, this path appends ".xml" to the
        // ID itself.
        TextAsset tx = (TextAsset)MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Character/" + _CharacterID + ".xml");
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> m_CharacterDictionary = new Dictionary<string, string>();
        foreach (XmlElement xx in doc.DocumentElement)
        {
            // Add throws on a repeated tag name, unlike the merge in LoadAssets. Each indexer
            // below throws KeyNotFoundException if its tag is absent.
            m_CharacterDictionary.Add(xx.Name, xx.InnerText);
        }
        // The order is fixed: name, description, active skill name and description, passive skill
        // name and description. Callers index by position, e.g. [0] for the name.
        return new string[] 
		{ 
			m_CharacterDictionary["CharacterName"].ToString(), 
            m_CharacterDictionary["CharacterDescription"].ToString(), 
			m_CharacterDictionary["ActiveSkillName"].ToString(), 
			m_CharacterDictionary["ActiveSkillDescription"].ToString(), 
			m_CharacterDictionary["PassiveSkillName"].ToString(), 
			m_CharacterDictionary["PassiveSkillDescription"].ToString() 
		};
    }
	
    /// <summary>
    /// 讀取語言XML表
    /// </summary>
    /// <param name="_path"></param>
    /// <returns></returns>
    public static Dictionary<string,string> LoadLangXML(string _path)
    {
        // _path is appended straight after the language folder, so it needs its own leading slash:
        // "/A/B.xml" with language "X" loads "LanguageData/X/A/B.xml". The dictionary goes back to
        // the caller and is not stored.
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + _path) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> tab = new Dictionary<string, string>();
		
        foreach (XmlElement xx in doc.DocumentElement)
        {
            tab.Add(xx.Name, xx.InnerText);
        }
        return tab;
    }
    /// <summary>
    /// 讀取道具資訊
    /// </summary>
    public static string[] GetItemInfo(string _ItemID)
    {
        // The item ID is appended as given, with no extension added. The result holds the name,
        // then the description.
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Item/" + _ItemID) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> m_ItemDictionary = new Dictionary<string, string>();
        foreach (XmlElement xx in doc.DocumentElement)
        {
            m_ItemDictionary.Add(xx.Name, xx.InnerText);
        }
        return new string[] 
		{ 
			m_ItemDictionary["ItemName"].ToString(), 
			m_ItemDictionary["ItemDescription"].ToString()
		};
    }
    public static string[] GetPropData(string _ItemID)
    {
        return null;
    }
    /// <summary>
    /// 讀取商品名稱
    /// </summary>
    public static string GetProductName(string _ProductID)
    {
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Product/" + _ProductID) as TextAsset;
        XmlDocument doc = new XmlDocument();
        // This is the only reader that tolerates a missing asset: it returns the attempted path
        // wrapped in "# ... #". A file without a ProductName tag gives "#<id>#".
        if (tx != null) 
        {          
            doc.LoadXml(tx.text);
            Dictionary<string, string> m_ProductDictionary = new Dictionary<string, string>();
            foreach (XmlElement xx in doc.DocumentElement)
            {
                m_ProductDictionary.Add(xx.Name, xx.InnerText);
            }
            if (m_ProductDictionary.ContainsKey("ProductName"))
            {
                return m_ProductDictionary["ProductName"];
            }
            else
            {
                return "#" + _ProductID + "#";
            }

        }
        else
        {
            return "# LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Product/" + _ProductID + " #";
        }
        
    }
	/// <summary>
	/// 讀取Dice語言屬性
    /// </summary>
    public static string[] GetDiceData(string _DiceID)
    {
        // Same parsing rules as GetItemInfo; the result holds the name, then the description.
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Dice/" + _DiceID) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> m_DiceDictionary = new Dictionary<string, string>();
        foreach (XmlElement xx in doc.DocumentElement)
        {
            m_DiceDictionary.Add(xx.Name, xx.InnerText);
        }
        return new string[] 
		{ 
			m_DiceDictionary["DiceName"].ToString(), 
			m_DiceDictionary["DiceDescription"].ToString()
		};
    }
	/// <summary>
	/// 讀取Orb語言屬性
    /// </summary>
    public static string[] GetOrbData(string _OrbID)
    {
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Orb/" + _OrbID) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> m_OrbDictionary = new Dictionary<string, string>();
        foreach (XmlElement xx in doc.DocumentElement)
        {
            m_OrbDictionary.Add(xx.Name, xx.InnerText);
        }
        return new string[] 
		{ 
			m_OrbDictionary["OrbName"].ToString(), 
			m_OrbDictionary["OrbDescription"].ToString()
		};
    }
	/// <summary>
	/// 讀取Orb語言屬性
    /// </summary>
    public static string GetOrbName(string _OrbID)
    {
        // Reads the same file as GetOrbData but returns only the name.
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Orb/" + _OrbID) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> m_OrbDictionary = new Dictionary<string, string>();
        foreach (XmlElement xx in doc.DocumentElement)
        {
            m_OrbDictionary.Add(xx.Name, xx.InnerText);
        }
        return m_OrbDictionary["OrbName"];
    }
	/// <summary>
	/// 讀取Other語言屬性
    /// </summary>
    public static string GetOtherName(string _OtherID)
    {
        TextAsset tx = MonoSingleton<ResourceManager>.Instance.LoadAsset("LanguageData/" + MonoSingleton<UIManager>.Instance.m_CurrentLanguage.ToString() + "/Other/" + _OtherID) as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(tx.text);
        Dictionary<string, string> m_OtherDictionary = new Dictionary<string, string>();
        foreach (XmlElement xx in doc.DocumentElement)
        {
            m_OtherDictionary.Add(xx.Name, xx.InnerText);
        }
        // Files in the Other folder use the plain tag "Name" rather than a type-prefixed tag.
        return m_OtherDictionary["Name"];
    }

}
