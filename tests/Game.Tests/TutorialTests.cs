using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial: the scripted first battle (TeachStage) that a new account's login reaches, played through its
/// teach steps to the progress request (1019/1020) and the lobby; then the lobby's tutorial steps.
/// </summary>
public class TutorialTests : LoggedInTest
{
    static StagePhaseList Phase { get { return StageManager.Instance.m_StageData.GetCurrentPhase(); } }

    static object Field(object o, string name)
    {
        return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o);
    }

    // What a player does: a click on the orb under the 3D arrow, else a click anywhere. The stand-in's orbs all
    // rest at one place, so the covered orbs there are tried in turn; the lesson takes only the one it points at.
    static int s_Try;
    static void ClickAsTold(TeachStage teach)
    {
        Animator arrow = (Animator)Field(teach, "m_ArrowAnimator");
        bool told = arrow != null && arrow.GetBool("InOut");
        OrbSE[] pointed = teach.OrbManager == null ? new OrbSE[0] : teach.OrbManager.m_OrbAry.Where(o =>
            o.CurrentState == OrbSE.OrbStateList.Covered && (!told || o.transform.position == arrow.transform.position)).ToArray();
        // Free picks: a player who remembers the orbs turns the mate of the one already open.
        var open = StageManager.Instance.m_StageData?.GetPlayer()?.m_PlayerCurrentSelectOrb;
        if (!told && open != null && open.Count == 1 && pointed.Any(o => o.OrbType == open[0].OrbType))
            pointed = pointed.Where(o => o.OrbType == open[0].OrbType).ToArray();
        Host.Click(pointed.Length > 0 ? pointed[s_Try++ % pointed.Length].GetComponent<Collider>() : null);
        // The lesson's own buttons, pressed when it waits for them: the end of the turn, the item.
        object step = Field(teach, "m_TeachStep");
        if (step.Equals(TeachStage.TeachStep.WaitClickTurnButton2))
            Press(((UITurnSwitch)UnityEngine.Object.FindObjectOfType(typeof(UITurnSwitch))).m_ObjPlayer);
        else if (step.Equals(TeachStage.TeachStep.WaitUseItemClick2))
            Press(UIManager.Instance.m_UIBattle.m_ItemBtnObject);
    }

    static void Press(GameObject button)
    {
        button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    // The teach battle from a new account's login: the dialogue, the scripted orb picks, the turn-button, dice and
    // item lessons, the free picks to the last pair, the enemy's and the guide's last words; then the progress
    // request (1019/1020) and the lobby.
    [Fact]
    public void TeachBattlePlayedToTheLobby()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressBattle);
        Assert.True(Host.RunUntil(() => TeachStage.Instance != null, 20f));
        TeachStage teach = TeachStage.Instance;
        var steps = new System.Collections.Generic.List<object>();
        var said = new System.Collections.Generic.HashSet<string>();
        string[] lastWords = { UIManager.Instance.m_UILoading.GetTeachText("TeachMessage22"), UIManager.Instance.m_UILoading.GetTeachText("TeachMessage23") };
        for (int i = 0; i < 1000 && TeachStage.Instance != null && Phase != StagePhaseList.Release; i++)
        {
            ClickAsTold(teach);
            for (int frame = 0; frame < 6 && TeachStage.Instance != null; frame++)
            {
                Host.Step();
                object step = Field(teach, "m_TeachStep");
                if (!steps.Contains(step)) steps.Add(step);
                if (teach.m_TeachObj == null) continue;
                said.Add(teach.m_TeachObj.m_KeyManMsgText.text);
                said.Add(teach.m_TeachObj.m_EnemyMsgText.text);
            }
        }
        // Every lesson in order; the free picks after them may end the battle before the board is cleared.
        var lessons = Enum.GetValues(typeof(TeachStage.TeachStep)).Cast<object>().ToList();
        Assert.Equal(lessons.Take(lessons.IndexOf(TeachStage.TeachStep.WaitTurnOrbClear) + 1), steps.Take(lessons.IndexOf(TeachStage.TeachStep.WaitTurnOrbClear) + 1));
        Assert.Equal(steps.OrderBy(lessons.IndexOf), steps);
        Assert.Superset(new System.Collections.Generic.HashSet<string>(lastWords), said);
        Assert.True(StageManager.Instance.m_StageData.GetEnemy().m_CurrentHealthPoint <= 0);

        // Released: the progress is reported and the lobby comes up with the next phase, kept for the next login.
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_LobbyStage != null, 30f));
        Assert.Equal(TutorialProgress.TutorialProgressGachaStart, Player.Instance.m_TutorialProgress);
        Assert.Equal((int)TutorialProgress.TutorialProgressGachaStart, account.User.tutorial_progress);

        // A phase past the last is refused and changes nothing.
        Packet.AdvanceTutorialProgressRes reply = null;
        SocketNetManager.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressComplete, r => reply = r);
        Assert.True(Host.RunUntil(() => reply != null, 10f));
        Assert.Equal(0, reply.status_code);
        Assert.Equal((int)TutorialProgress.TutorialProgressGachaStart, account.User.tutorial_progress);
    }
}

/// <summary>The lobby's tutorial steps, each chosen at the lobby's start by the progress the login brings.</summary>
public class LobbyTutorialTests : LoggedInTest
{
    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }

    // What a player does in the lobby's lessons: a tap anywhere to go on, a tap on the hole the cover leaves
    // (the button the lesson points at), and the gacha result window's close button.
    static void PlayUntil(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Host.Click(null);
            if (UI != null && UI.m_UITeachPanel != null)
                UI.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            if (Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.GachaShowEndA)
                UI.m_UIGetMultipleCharacterWindow.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
            // An open item window, once the cover lets taps through: the first item that can be picked.
            UISelectItemWindow items = UI == null || UI.m_UITeamEditPanel == null ? null : UI.m_UITeamEditPanel.m_UISelectItemWindow;
            if (items != null && items.IsShowWindow() && !UI.m_UITeachPanel.m_CoverTransparentObject.activeSelf)
                items.m_ItemGridTransform.GetComponentsInChildren<UISelectItemWindowItem>().First(b => b.m_ItemButtonComponent.interactable).m_ItemButtonComponent.onClick.Invoke();
            Host.RunFor(0.2f);
        }
    }

    // The gacha lesson: to the gacha, a draw from the one machine it lists, back to the lobby; the draw's reply
    // ends the phase, and the team lesson begins.
    [Fact]
    public void GachaStepPlayedToTheTeamStep()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressGachaStart);
        PlayUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.TeamEdit);
        Assert.Equal(LobbyStage.PhaseList.TeamEdit, Lobby.m_CurrentPhase);
        Assert.Equal(TutorialProgress.TutorialProgressTeamEdit, Player.Instance.m_TutorialProgress);
        Assert.Equal((int)TutorialProgress.TutorialProgressTeamEdit, account.User.tutorial_progress);
        Assert.Contains(account.User.user_pet, p => p.pet_code == Player.Instance.m_TutorialGachaCharacter);
        Assert.Equal(GameServer.StartEmerald - 5, account.User.account_emerald);
    }

    // The team lesson: to the team editor, the arrows, the captain, a pet and the items explained, an item picked,
    // back to the lobby. The account is as the gacha lesson leaves it (its drawn pet); the four items the lesson
    // explains are a new account's own.
    [Fact]
    public void TeamEditStepPlayedToTheCoinTreeStep()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressTeamEdit, a => a.User.first_gashapon_pet = IDConverter.GetNumericID("M00461001"));
        PlayUntil(() => Player.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressCoinTree);
        Assert.Equal((int)TutorialProgress.TutorialProgressCoinTree, account.User.tutorial_progress);
        Assert.Equal(402001, Player.Instance.m_LocalData.m_CurrentTeam.item_code);
    }

    // The team lesson with no drawn pet that fits a captain (a new account's own pets): the lesson ends at once and
    // gives the team editor back to the player.
    [Fact]
    public void TeamEditStepWithNoFittingPetLeavesTheEditorFree()
    {
        Login(TutorialProgress.TutorialProgressTeamEdit);
        PlayUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.TeamEdit);
        PlayUntil(() => !UI.m_UITeachPanel.m_CoverTransparentObject.activeSelf);
        Assert.False(UI.m_UITeachPanel.m_CoverTransparentObject.activeSelf);
        Assert.Equal(0, Player.Instance.m_TutorialGachaCharacter);
    }

    // The coin tree lesson: the tree (ready, as a new account's is) harvested through the lesson's hole, then on
    // to the versus lesson.
    [Fact]
    public void CoinTreeStepPlayedToTheVersusStep()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressCoinTree);
        PlayUntil(() => Player.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressVersus);
        Assert.Equal((int)TutorialProgress.TutorialProgressVersus, account.User.tutorial_progress);
        Assert.True(Host.RunUntil(() => account.User.account_gold == GameServer.StartGold + GameServer.TreeGold, 10f));
    }

    // The versus lesson: to the versus button, the team selection page's words, and the tutorial is complete.
    [Fact]
    public void VersusStepPlayedToComplete()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressVersus);
        PlayUntil(() => Player.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete);
        Assert.Equal(LobbyStage.PhaseList.SelectTeam, Lobby.m_CurrentPhase);
        Assert.Equal((int)TutorialProgress.TutorialProgressComplete, account.User.tutorial_progress);
    }
}
