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

    // The teach battle from a new account's login: the dialogue, the scripted orb picks, the turn-button and dice
    // lessons, up to the item lesson (the item's show waits on SetItemStatus(false), which nothing calls yet).
    [Fact]
    public void TeachBattlePlayedToItemLesson()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressBattle);
        Assert.True(Host.RunUntil(() => TeachStage.Instance != null, 20f));
        TeachStage teach = TeachStage.Instance;
        for (int i = 0; i < 600 && !Field(teach, "m_TeachStep").Equals(TeachStage.TeachStep.WaitTurnOrbClear); i++)
        {
            ClickAsTold(teach);
            Host.RunFor(0.2f);
        }
        Assert.Equal(TeachStage.TeachStep.WaitTurnOrbClear, Field(teach, "m_TeachStep"));
        Assert.Equal(StagePhaseList.WaitItemEffect, Phase);
        Assert.Equal("You have an item. Items help you in a hard spot.", UIManager.Instance.m_UILoading.GetTeachText("TeachMessage19"));

        // The progress the client reports (1019) moves the account to the next phase, kept for the next login; a
        // phase past the last is refused and changes nothing. (One test: a second one in the same run waits on
        // Host.Reset's singleton mend in the battle branch.)
        Packet.AdvanceTutorialProgressRes reply = null;
        SocketNetManager.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressBattle, r => reply = r);
        Assert.True(Host.RunUntil(() => reply != null, 10f));
        Assert.Equal(1, reply.status_code);
        Assert.Equal((int)TutorialProgress.TutorialProgressGachaStart, reply.new_tutorial_phase);
        Assert.Equal((int)TutorialProgress.TutorialProgressGachaStart, account.User.tutorial_progress);

        reply = null;
        SocketNetManager.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressComplete, r => reply = r);
        Assert.True(Host.RunUntil(() => reply != null, 10f));
        Assert.Equal(0, reply.status_code);
        Assert.Equal((int)TutorialProgress.TutorialProgressGachaStart, account.User.tutorial_progress);
    }
}
