// The stand-in game server's answer for the tutorial's progress (1019/1020): the client reports the phase it has
// finished; the account moves on to the phase after it (never back), and the login reply carries it from then on.
// The gacha phase ends with the draw itself (its reply carries the new phase).
using Packet;

public partial class GameServer
{
    /// <summary>Answers a tutorial request; false when the packet is not one of them.</summary>
    bool AnswerTutorial(Client c, int id, byte[] body)
    {
        if (id != 1019) return false;
        AdvanceTutorialProgressReq request = ProtoLoader.deserializeProtoObject<AdvanceTutorialProgressReq>(body);
        bool known = request.tutorial_phase >= 0 && request.tutorial_phase < (int)TutorialProgress.TutorialProgressComplete;
        lock (c.Account)
            if (known) c.Account.User.tutorial_progress = System.Math.Max(c.Account.User.tutorial_progress, request.tutorial_phase + 1);
        c.Send(1020, new AdvanceTutorialProgressRes
        {
            status_code = known ? (int)MsgCode.SUCCESS : 0, new_tutorial_phase = c.Account.User.tutorial_progress
        });
        return true;
    }

    /// <summary>A draw made at the tutorial's gacha phase ends that phase: the new phase, else -1 (no change).</summary>
    static int GachaTutorialDrawn(UserData u)
    {
        if (u.tutorial_progress != (int)TutorialProgress.TutorialProgressGachaStart) return -1;
        return u.tutorial_progress = (int)TutorialProgress.TutorialProgressTeamEdit;
    }
}
