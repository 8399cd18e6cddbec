/*
 * Drives LanguageParser's language switch the way the game does. A language button changes the
 * texts and raises OnLanguageChanged once, and the choice survives a save and a restart. A first
 * run takes the device language when it has text and falls back otherwise. Each loaded language
 * must hold the same text keys and the data of every id the tables name. StartUI repeats the
 * start-up order: Player is created before UIManager, and one frame is stepped so both Start
 * methods run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : HostTest
{
    static UIManager StartUI()
    {
        Player.GetInstance();                          // made before the UI, as GameInitializer does
        UIManager ui = MonoSingleton<UIManager>.Instance;
        Host.Step();                                   // Player.Start loads the save, UIManager.Start picks the language
        return ui;
    }

    [Fact]
    public void OptionScreenSwitchesTheLanguageAndTheChoiceIsKept()
    {
        UIManager ui = StartUI();
        Assert.Equal("Quit the game?", LanguageParser.GetText("StatusCode-20"));
        int raised = 0;
        EventHandler count = (s, e) => raised++;
        // The event is static, so the counter is removed in the finally block; otherwise it would
        // stay subscribed in later tests.
        LanguageParser.OnLanguageChanged += count;
        try
        {
            var label = new GameObject("Label");
            Text text = label.AddComponent<Text>();
            // The label is filled by key, so after the switch it must show the Traditional Chinese
            // text for Guest.
            label.AddComponent<UITextReceiver>().m_TextKey = "Guest";
            var button = new GameObject("Language").AddComponent<UILanguageButton>();
            button.m_PresentLang = SystemLanguage.ChineseTraditional;
            button.m_LangUseFont = Resources.Load<Font>("Font/ChineseTraditional");

            button.SwitchLanguage();
            Assert.Equal(1, raised);
            Assert.Equal("訪客", text.text);
            Assert.Equal("確定要離開遊戲嗎？", LanguageParser.GetText("StatusCode-20"));
            // A key with no text comes back wrapped in # marks, not as null.
            Assert.Equal("#NoSuchKey#", LanguageParser.GetText("NoSuchKey"));
            Assert.Equal("寵物 0036", LanguageParser.GetCharacterData("M00361001")[0]);
        }
        finally { LanguageParser.OnLanguageChanged -= count; }

        MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
        // Reset clears the path, so it is set again here; the restart then reads the save that was
        // just written.
        Host.Reset();                                  // the next run starts in the chosen language
        Host.PersistentDataPath = m_DataPath;
        Assert.Equal(SystemLanguage.ChineseTraditional, StartUI().m_CurrentLanguage);
    }

    [Theory]
    [InlineData(SystemLanguage.Japanese, SystemLanguage.English)]
    [InlineData(SystemLanguage.Chinese, SystemLanguage.ChineseTraditional)]
    [InlineData(SystemLanguage.ChineseTraditional, SystemLanguage.ChineseTraditional)]
    public void FirstRunTakesTheDeviceLanguageWhenItHasText(SystemLanguage device, SystemLanguage expected)
    {
        Host.SystemLanguage = device;
        try { Assert.Equal(expected, StartUI().m_CurrentLanguage); }
        finally { Host.SystemLanguage = SystemLanguage.English; }
    }

    [Fact]
    public void EachLanguageHasTheTextOfEveryIdTheTablesName()
    {
        UIManager ui = MonoSingleton<UIManager>.Instance;
        var table = Resources.Load<CharacterParameterCollection>("Tables/CharacterParameterCollection");
        string[] keys = null;
        foreach (SystemLanguage lang in new[] { SystemLanguage.English, SystemLanguage.ChineseTraditional })
        {
            ui.m_CurrentLanguage = lang;
            ui.m_LanguageParser.SwitchLanguage();
            string[] system = LanguageParser.m_TextDictionary.Keys.OrderBy(k => k).ToArray();
            // The first language's sorted keys become the reference, and each later language must
            // have exactly the same set.
            Assert.Equal(keys ?? system, system);
            keys = system;
            // Every character id in the parameter table must yield six text fields in this
            // language.
            Assert.All(table.m_CharacterParameterKeyList, id => Assert.Equal(6, LanguageParser.GetCharacterData(id).Length));
            Assert.NotEmpty(LanguageParser.GetDiceData("D00001")[0] + LanguageParser.GetDiceData("D01001")[0]);
            Assert.Equal(LanguageParser.GetOrbData("O00002")[0], LanguageParser.GetOrbName("O00002"));
            Assert.NotEmpty(LanguageParser.GetItemInfo("I04001")[1]);
            Assert.NotEmpty(LanguageParser.GetOtherName("X00003"));
            Assert.Equal(6, LanguageParser.LoadLangXML("/Other/X00003.xml").Count);
            Assert.NotNull(LanguageParser.LoadLangXML("/Teach/Teach.xml"));
            // The product name comes back as its resource path for the current language inside #
            // marks.
            Assert.Equal("# LanguageData/" + lang + "/Product/Product007 #", LanguageParser.GetProductName("Product007"));
        }
    }
}
