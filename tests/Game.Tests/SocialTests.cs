/*
 * Tests the lobby's community features against a game server and a Facebook session: binding, the
 * friend list built from friends who also have game accounts, gold gifts sent as mail under a
 * daily limit, and invite-emerald claims. ToMainMenu creates the two friends' accounts and logs
 * Facebook in before the lobby is reached, optionally marking the player as already bound. Dispose
 * logs Facebook out before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Friends and Facebook, rankings and the rank scene: the lobby's own phase methods and the panels'
/// button handlers against the stand-in game server and the Facebook stand-in, from the main page's
/// buttons.
/// </summary>
public class SocialTests : LoggedInTest
{
    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILoading Loading { get { return UIManager.Instance.m_UILoading; } }

    /// <summary>
    /// Set by ToMainMenu; the server's record of the logged-in player.
    /// </summary>
    GameServer.Account m_Account;

    public override void Dispose()
    {
        // Logging out first means the next test starts without a Facebook session.
        FB.LogOut();
        base.Dispose();
    }

    /// <summary>Logs in and waits for the lobby's main menu; friends "Amy" (1001) and "Bob" (1002) have accounts of their own.</summary>
    void ToMainMenu(bool bound)
    {
        m_Account = Login(TutorialProgress.TutorialProgressComplete);
        // The friends' SnsIds match the Facebook friend ids given below, which is how a Facebook
        // friend is paired with a game account.
        m_Server.Create("friend-a", "Amy").SnsId = "1001";
        m_Server.Create("friend-b", "Bob").SnsId = "1002";
        FB.LogInForTest("2001", new[] { "public_profile", "user_friends" }, new Dictionary<string, string> { { "1001", "Amy" }, { "1002", "Bob" } });
        // When bound, both the server account and the client are marked as bound to 2001, so
        // Community opens without the binding prompt.
        if (bound)
        {
            m_Account.SnsId = "2001";
            Player.Instance.m_LocalData.m_IsBind = true;
        }
        Assert.True(Host.RunUntil(() => Lobby != null && Lobby.m_CurrentPhase == LobbyStage.PhaseList.MainMenu, 20f));
    }

    UICommunityPanel OpenCommunity()
    {
        LobbyTests.Tap(UIMainPageButton.PageList.Community);
        Assert.True(Host.RunUntil(() => Lobby.m_CurrentPhase == LobbyStage.PhaseList.Community, 20f));
        return UIManager.Instance.m_UILobby.m_UICommunityPanel;
    }

    [Fact]
    public void BindingFacebookThenTheFriendsPanelListsTheFriendsWithAccounts()
    {
        ToMainMenu(false);
        LobbyTests.Tap(UIMainPageButton.PageList.Community);
        // Unbound, the Community tap raises a prompt, and its OK button starts the binding.
        Loading.m_CheckOKButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => Player.Instance.m_LocalData.m_IsBind, 10f));
        Assert.Equal("2001", m_Account.SnsId);
        Assert.Equal("2001", Player.Instance.m_LocalData.m_FacebookID);

        UICommunityPanel panel = OpenCommunity();
        // Both Facebook friends with accounts are stored on the server, in this order.
        Assert.Equal(new[] { "1001", "1002" }, m_Account.Friends);
        Assert.All(DataCenter.Instance.m_FriendDataList, f => Assert.NotNull(f.m_BindOZServerData));
        UIFacebookFriendButton[] buttons = panel.m_FriendGrid.GetComponentsInChildren<UIFacebookFriendButton>();
        Sprite[] blank = buttons.Select(b => b.m_FriendImageComponent.sprite).ToArray();
        // The pictures are art: with no network the request fails and the icon stays blank.
        Host.RunFor(1f);
        Assert.Equal(new[] { "Amy", "Bob" }, buttons.Select(b => b.m_FriendNameTextComponent.text).OrderBy(n => n));
        Assert.Equal(blank, buttons.Select(b => b.m_FriendImageComponent.sprite));
    }

    [Fact]
    public void AGoldGiftArrivesAsMailOfTheFriendAndCountsAgainstTheDailyLimit()
    {
        ToMainMenu(true);
        UICommunityPanel panel = OpenCommunity();
        UIFacebookFriendButton amy = panel.m_FriendGrid.GetComponentsInChildren<UIFacebookFriendButton>().Single(b => b.m_Friend.m_SNSID == "1001");
        // Selects Amy as the gift's only recipient before the send.
        amy.SetFriend(true);
        panel.SendGoldToFriends();
        Assert.True(Host.RunUntil(() => Player.Instance.m_RemoteAttData.present_amount == 1, 10f));
        Packet.message mail = m_Server.Find("friend-a").Mail.Single();
        // Sender id, item type 6 and amount 100 are compared together as one tuple.
        Assert.Equal(("2001", 6, 100), (mail.sender_access_id, mail.item_type, mail.item_amount));
        Assert.Empty(panel.m_SendGoldFriendList);

        // Past the day's limit the panel says so and sends nothing.
        Player.Instance.m_RemoteAttData.present_amount = GameServer.PresentLimit;
        amy.SetFriend(true);
        panel.SendGoldToFriends();
        Host.RunFor(0.5f);
        // Amy still has only the first gift's mail.
        Assert.Single(m_Server.Find("friend-a").Mail);
        Assert.Equal(LanguageParser.GetText("SendGoldExceeded"), Loading.m_MsgTextComponent.text);
    }

    [Fact]
    public void InviteEmeraldsAreClaimedOncePerFriend()
    {
        ToMainMenu(true);
        UICommunityPanel panel = OpenCommunity();
        Assert.True(panel.m_ReceiveEmeraldButtonComponent.interactable);
        panel.RequestRcvEmerald();
        ((UIRcvEmeraldInfo)UnityEngine.Object.FindObjectOfType(typeof(UIRcvEmeraldInfo))).Confirm();
        // Each of the two friends gives InviteEmerald once: StartEmerald + 2 × InviteEmerald.
        int expected = GameServer.StartEmerald + 2 * GameServer.InviteEmerald;
        Assert.True(Host.RunUntil(() => Player.Instance.m_RemoteAttData.account_emerald == expected, 10f));
        Assert.Equal(expected, m_Account.User.account_emerald);
        // The claim button is disabled once every invite has been claimed.
        Assert.False(panel.m_ReceiveEmeraldButtonComponent.interactable);
        Assert.Equal(new[] { "1001", "1002" }, m_Account.InviteClaimed);
    }
}
