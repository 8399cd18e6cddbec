// A plain stand-in for the game's servers: the proxy (integrity check, maintenance check, version check
// and game-server address) and the game server (login and what follows), both on one listener on
// 127.0.0.1. It speaks the client's frames (2-byte big-endian length, 4-byte big-endian packet id,
// protobuf-net body) with the game's own Packet classes and ProtoLoader, and computes each reply from the
// request and its own small state: accounts by access token, each with its roles, pets, items, gold and
// emerald. A new token makes a new account holding the starting teams of Resources/PlayerData/000000003.
// It never answers the integrity check (9101) with success, and it keeps idle connections open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Packet;

public partial class GameServer : IDisposable
{
    public const int StartGold = 3000;
    public const int StartEmerald = 50;
    /// <summary>The items a new account holds, one each: the four the tutorial's team lesson shows and lets the player pick from (LobbyStage.TeamEditTutorial.cs).</summary>
    public static readonly int[] StartItems = { 402001, 404001, 405001, 409001 };

    /// <summary>The oldest client version the server accepts ("a.b.c.d"); an older client gets the update prompt.</summary>
    public readonly string Version;
    public readonly int Port;
    /// <summary>The update node the version check names (the update server's "node.jsp").</summary>
    public int NodeID = 0;

    readonly TcpListener m_Listener;
    readonly PlayerInitialData m_Start;
    readonly Dictionary<string, Account> m_Accounts = new Dictionary<string, Account>();
    readonly List<Client> m_Clients = new List<Client>();

    public partial class Account
    {
        public UserData User;
        public long CreateDate;
        public List<message> Mail = new List<message>();
    }

    class Client
    {
        public TcpClient Tcp;
        public Account Account;

        public void Send<T>(int id, T message)
        {
            byte[] frame = Frame(id, message);
            lock (this) Tcp.GetStream().Write(frame, 0, frame.Length);
            Console.WriteLine("[GameServer] -> " + id + " " + typeof(T).Name);
        }
    }

    /// <summary>One frame: the length of what follows (2 bytes), the packet id (4 bytes), the body; all big-endian.</summary>
    public static byte[] Frame<T>(int id, T message)
    {
        byte[] body = ProtoLoader.serializeProtoObject(message);
        int length = 4 + body.Length;
        byte[] frame = new byte[2 + length];
        frame[0] = (byte)(length >> 8);
        frame[1] = (byte)length;
        for (int i = 0; i < 4; i++) frame[2 + i] = (byte)(id >> (24 - 8 * i));
        body.CopyTo(frame, 6);
        return frame;
    }

    public GameServer(int port = 0, string version = "1.0.0.0")
    {
        Version = version;
        m_Start = (PlayerInitialData)UnityEngine.Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
        m_Listener = new TcpListener(IPAddress.Loopback, port);
        m_Listener.Start();
        Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        new Thread(AcceptLoop) { IsBackground = true }.Start();
    }

    /// <summary>The account of an access token, null before its first login.</summary>
    public Account Find(string token)
    {
        lock (m_Accounts) return m_Accounts.TryGetValue(token, out Account account) ? account : null;
    }

    /// <summary>Makes the account of an access token before its first login (a test's or a try's own account).</summary>
    public Account Create(string token, string nickname = "")
    {
        lock (m_Accounts) return m_Accounts[token] = NewAccount(m_Accounts.Count + 1, nickname);
    }

    public void Dispose()
    {
        m_Listener.Stop();
        lock (m_Clients) foreach (Client c in m_Clients.ToArray()) c.Tcp.Close();
    }

    void AcceptLoop()
    {
        try
        {
            while (true)
            {
                Client c = new Client { Tcp = m_Listener.AcceptTcpClient() };
                c.Tcp.NoDelay = true;
                lock (m_Clients) m_Clients.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    void Serve(Client c)
    {
        Console.WriteLine("[GameServer] connection from " + c.Tcp.Client.RemoteEndPoint);
        try
        {
            Stream stream = c.Tcp.GetStream();
            byte[] head = new byte[2];
            while (ReadAll(stream, head))
            {
                byte[] frame = new byte[(head[0] << 8) | head[1]];
                if (frame.Length < 4 || !ReadAll(stream, frame)) break;
                int id = (frame[0] << 24) | (frame[1] << 16) | (frame[2] << 8) | frame[3];
                Console.WriteLine("[GameServer] <- " + id);
                Answer(c, id, frame.Skip(4).ToArray());
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        catch (Exception e) { Console.WriteLine("[GameServer] " + e.Message); }
        lock (m_Clients) m_Clients.Remove(c);
        lock (m_Accounts) if (c.Account != null) c.Account.User.logout_date = Now();
        c.Tcp.Close();
        Console.WriteLine("[GameServer] connection closed");
    }

    static bool ReadAll(Stream stream, byte[] into)
    {
        for (int read = 0, n; read < into.Length; read += n)
            if ((n = stream.Read(into, read, into.Length - read)) == 0) return false;
        return true;
    }

    void Answer(Client c, int id, byte[] body)
    {
        switch (id)
        {
            case 9101:
                // The integrity check: the stand-in cannot vouch for a build, so it never passes.
                c.Send(9102, new CheckHashCodeRes { status_code = 0 });
                break;
            case 10003:
                c.Send(10004, new AskServerMaintenanceRespons { status_code = (int)MsgCode.SUCCESS });
                break;
            case 10001:
                // The client compares its own version with version_number; the game server is this one.
                c.Send(10002, new AskServerPathRespons
                {
                    status_code = (int)MsgCode.SUCCESS, version_number = VersionNumber(Version),
                    path_host = IPAddress.Loopback.ToString(), path_port = Port, node_path = NodeID
                });
                break;
            case 1001:
                Login(c, ProtoLoader.deserializeProtoObject<UserLogin>(body));
                break;
            default:
                if (c.Account == null)
                    c.Send(9000, new ClientErrorMessage { error_code = (int)MsgCode.PassiveLogout });
                else if (AnswerLobby(c, id, body) || AnswerMissions(c, id, body)) { }
                else if (AnswerTutorial(c, id, body)) { }
                else if (id == 1201 && ProtoLoader.deserializeProtoObject<UserAskGameData>(body).ask_type == 512)
                    c.Send(1208, new ReplyUserAttributeUnit { status_code = (int)MsgCode.SUCCESS, user_attribute = Attribute(c.Account) });
                else if (AnswerBattle(c, id, body)) { }
                else if (AnswerSocial(c, id, body)) { }
                else if (AnswerVersus(c, id, body)) { }
                else if (!AnswerShop(c, id, body))
                    Console.WriteLine("[GameServer] no answer for packet " + id);
                break;
        }
    }

    /// <summary>The client's own version number: "1.2.3.4" gives 0010020030004.</summary>
    static long VersionNumber(string version)
    {
        string[] p = version.Split('.');
        return long.Parse(p[0].PadLeft(3, '0') + p[1].PadLeft(3, '0') + p[2].PadLeft(3, '0') + p[3].PadLeft(4, '0'));
    }

    static long Now()
    {
        return long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
    }

    void Login(Client c, UserLogin request)
    {
        Account account;
        lock (m_Accounts)
        {
            if (!m_Accounts.TryGetValue(request.user_access_token, out account))
                m_Accounts[request.user_access_token] = account = NewAccount(m_Accounts.Count + 1, request.user_sns_nickname);
            account.User.login_date = Now();
        }
        // The same account logged in elsewhere is logged out there (the common error reply).
        lock (m_Clients)
            foreach (Client other in m_Clients.Where(o => o != c && o.Account == account).ToArray())
            {
                other.Account = null;
                try { other.Send(9000, new ClientErrorMessage { error_code = (int)MsgCode.PassiveLogout }); }
                catch (Exception) { }
            }
        c.Account = account;
        c.Send(1002, new UserLoginRes { status_code = (int)MsgCode.SUCCESS, user_data = account.User, attribute_data = Attribute(account) });
    }

    /// <summary>A new account: the roles, pets and items of the starting teams, the starting items, the starting gold and emerald, the first coin tree, the tutorial not begun.</summary>
    Account NewAccount(int sid, string nickname)
    {
        long now = Now();
        UserData user = new UserData
        {
            account_sid = sid, account_nickname = nickname, account_country = "TW", account_level = 1,
            account_gold = StartGold, account_emerald = StartEmerald, tutorial_progress = 0, present_limit = PresentLimit,
            standing_data = new RankData { access_sid = sid, battle_rank = 1, country = "TW", sns_access_id = "", account_nickname = nickname },
            farming_data = new UserFarming { account_sid = sid },
            bonus_stage_opening_info = new BonusStageOpeningInfo { bonus_stage_id = "", required_win_times = BonusWins },
        };
        foreach (PlayerInitialData.PlayerIniTeam team in m_Start.IniTeamList)
        {
            int captain = IDConverter.GetNumericID(team.m_CharacterIDAry[0]);
            if (!user.user_role.Exists(r => r.role_code == captain))
                user.user_role.Add(new UserRole { ComposeKey = sid + "_" + captain, account_sid = sid, role_code = captain, create_date = now });
            foreach (int pet in team.m_CharacterIDAry.Skip(1).Select(IDConverter.GetNumericID))
                if (!user.user_pet.Exists(p => p.pet_code == pet))
                    user.user_pet.Add(new UserPet { ComposeKey = sid + "_" + pet, account_sid = sid, pet_code = pet, pet_level = 1, create_date = now });
            foreach (string code in new[] { team.m_ItemID, team.m_OrbID, team.m_DiceID }.Where(s => !string.IsNullOrEmpty(s)))
            {
                int item = IDConverter.GetNumericID(code);
                if (!user.user_item.Exists(i => i.item_code == item))
                    user.user_item.Add(new UserItem { ComposeKey = sid + "_" + item, account_sid = sid, item_code = item, item_type = item / 100000, item_amount = 1, create_date = now });
            }
        }
        foreach (int item in StartItems.Where(i => !user.user_item.Exists(u => u.item_code == i)))
            user.user_item.Add(new UserItem { ComposeKey = sid + "_" + item, account_sid = sid, item_code = item, item_type = item / 100000, item_amount = 1, create_date = now });
        Account account = new Account { User = user, CreateDate = now };
        SetTree(account, UICoinTree.TreeID.one, DateTime.UtcNow); // the first coin tree, ready: the tutorial's coin tree lesson harvests it
        return account;
    }

    static AttributeUnit Attribute(Account account)
    {
        UserData u = account.User;
        return new AttributeUnit
        {
            account_sid = u.account_sid, account_nickname = u.account_nickname, account_conuntry = u.account_country,
            bind_access_id = account.SnsId ?? "", bind_access_token = "", official_emerald = u.official_emerald, account_emerald = u.account_emerald,
            account_gold = u.account_gold, login_date = u.login_date, logout_date = u.logout_date, create_date = account.CreateDate,
            tutorial_progress = u.tutorial_progress,
            // The story opens once the tutorial is done.
            is_open_story_mode = u.tutorial_progress == (int)TutorialProgress.TutorialProgressComplete ? 1 : 0,
            present_limit = u.present_limit, present_amount = u.present_amount, battle_rank = u.standing_data.battle_rank,
            battle_experience = u.standing_data.battle_experience,
            entertain_days = FreeDrawDays(account),
        };
    }
}
