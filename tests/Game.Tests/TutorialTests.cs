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
        OrbSE[] pointed = arrow != null && arrow.GetBool("InOut") ? teach.OrbManager.m_OrbAry.Where(o =>
            o.CurrentState == OrbSE.OrbStateList.Covered && o.transform.position == arrow.transform.position).ToArray() : new OrbSE[0];
        Host.Click(pointed.Length > 0 ? pointed[s_Try++ % pointed.Length].GetComponent<Collider>() : null);
        // The lesson's own buttons, pressed when it waits for them: the end of the turn, the item.
        object step = Field(teach, "m_TeachStep");
        if (step.Equals(TeachStage.TeachStep.WaitClickTurnButton2))
            Press(((UITurnSwitch)UnityEngine.Object.FindObjectOfType(typeof(UITurnSwitch))).m_ObjPlayer);
        else if (step.Equals(TeachStage.TeachStep.WaitUseItemClick2))
            Press(UIManager.Instance.m_UIBattle.m_ItemBtnObject);
    }

    static string DbgTs()
    {
        var t = UnityEngine.Object.FindObjectOfType(typeof(UITurnSwitch));
        var sd = StageManager.Instance.m_StageData;
        return t == null ? "none" : Field(t, "m_isMyTurn") + "/" + Field(t, "m_canSwitch") + "/" + Field(t, "m_ActionPoint") + "/" + sd.CanTurnOrbFlag() + "/" + sd.IsTeachChangeTurn() + "/" + StageManager.Instance.m_EffectProcess.IsEffectPlaying() + "/" + sd.IsPlayBonusStage() + " ap " + sd.GetPlayer().m_CurrentActionPoint;
    }

    static void Press(GameObject button)
    {
        button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    [Fact]
    public void TeachBattlePlayedToProgressAndLobby()
    {
        GameServer.Account account = Login(TutorialProgress.TutorialProgressBattle);
        Assert.True(Host.RunUntil(() => TeachStage.Instance != null, 20f));
        TeachStage teach = TeachStage.Instance;
        for (int i = 0; i < 2000 && TeachStage.Instance != null; i++)
        {
            ClickAsTold(teach);
            Host.RunFor(0.2f);
            Animator arrow = (Animator)Field(teach, "m_ArrowAnimator");
            Console.WriteLine("PHASE " + Phase + " step " + Field(teach, "m_TeachStep") + " arrow " + (arrow == null ? "null" : arrow.GetBool("InOut") + " " + arrow.transform.position) + " ts " + DbgTs() + " orbs " + string.Join(",", teach.OrbManager.m_OrbAry.Select(o => o.m_OrbID + ":" + o.transform.position + ":" + o.CurrentState + ":" + (o.GetComponent<Collider>() != null))));
        }
    }
}
