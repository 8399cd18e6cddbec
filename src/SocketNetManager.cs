/*
 * Runs the client side of a TCP link to a game server and turns game actions into framed request
 * packets. A connect resolves the host with Dns.BeginGetHostEntry and then calls BeginConnect;
 * each async callback only sets a flag on a pool thread, and a coroutine that polls that flag
 * every frame carries on on the main thread. Once connected, a background thread reads the socket,
 * cuts the byte stream into length-prefixed frames and queues them, and Update hands one queued
 * frame per frame to TeldatiaAPIDecode. Outgoing requests are a 4-byte big-endian packet type plus
 * a body from ProtoLoader.serializeProtoObject, sent by SendPacket behind a 2-byte big-endian
 * length, with the caller's reply callback kept in a public Action field. Depending on the
 * selected server and the proxied flag, a successful connect either asks for a game server address
 * (packet 10001) or logs in (packet 1001).
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using BitConverter = System.BitConverter;

/// <summary>
/// Singleton that owns the socket, the receive thread and the request senders. Most requests keep a
/// single reply callback in a public field assigned with =, so a second request of the same kind
/// sent before the first reply arrives replaces the first callback.
/// </summary>
public class SocketNetManager : MonoSingleton<SocketNetManager>
{
    #region Enum
    /// <summary>
    /// Picks which row of the address and port tables below applies when GAME_SERVER is not set.
    /// The value also steers the connect flow: ConnectToServer treats three entries (DLC,
    /// GoogleCloud2 and the one on port 7890) as unproxied first hops and every other entry as
    /// proxied from the start.
    /// </summary>
    public enum ServerEnum
    {
        AWS = 0,
        DLC = 1,
        Alan = 2,
        MacMini = 3,
        GoogleCloud = 4,
        Submission = 5,
        GoogleCloud2 = 6,
        Ricky = 7,
		Aliyun = 8,
    }
    public struct ServerSetting
    {
        public string name;
        public string address;
        public int port;
        public bool isProxy;
    }
    /// <summary>
    /// Reason handed to a SendPacket caller's eventError callback. The senders below pass NotLogin,
    /// NullSocket, Disconnected or Exception; None is not passed by any of them.
    /// </summary>
    public enum SendError
    {
        None = 0,
        Disconnected = 1,
        NullSocket = 2,
        NotLogin = 3,
        Exception = 4,
    }
    #endregion
    #region Event Delegate
    /// <summary>
    /// Game-flow notifications. Each is raised by one of the public Send…Event or Get…Action
    /// helpers further down, which first check for subscribers; OnLostConnect is the exception,
    /// raised from the receive thread when a read throws.
    /// </summary>
    public event EventHandler<OnRequestEnemyPhaseSuccessArgs> OnRequestEnemyPhaseSuccess;
    public event EventHandler<OnGetEnemyDiscoverOrbArgs> OnGetEnemyDiscoverOrb;
    public event EventHandler OnRequestDiscoverOrbSuccess;
    public event EventHandler<OnGetEnemyAttackArgs> OnGetEnemyAttack;
    public event EventHandler OnRequestAttackSuccess;
    public event EventHandler OnGetEnemyEndRound;
    public event EventHandler OnRequestEndRoundSuccess;
    public event EventHandler<OnGetEnemyUseItemArgs> OnGetEnemyUseItem;
    public event EventHandler OnRequestUseItemSuccess;
    public event EventHandler OnRequestFedExSuccess;
    public event EventHandler<OnGetEnemyPhaseIndexArgs> OnGetEnemyPhaseIndex;
    public event EventHandler OnRequestSendPhaseSuccess;
    public event EventHandler<OnGetSkillRequestArgs> OnGetSkillRequest;
    public event EventHandler<OnGetSkillResponseArgs> OnGetSkillResponse;
    public event EventHandler<OnGetDiceArgs> OnGetDice;
    public event EventHandler<OnGetGameValueArgs> OnGetGameValue;
    public event EventHandler<OnGetRatioResponseArgs> OnGetRatioResponse;
    public event EventHandler OnLostConnect;
    public event EventHandler<OnGetEchoArgs> OnGetEcho;
    public event EventHandler OnGetDiceShow;
    public event EventHandler OnSendActionPointSuccess;
    #endregion
    #region Data Member
    /// <summary>
    /// Reassembly buffer for frames split across reads. Only the receive thread appends to it;
    /// DisconnectFromServer clears it, so bytes from a new connection never join a partial frame
    /// from an old one.
    /// </summary>
    private List<byte> m_ByteBufferList = new List<byte>();
    /// <summary>
    /// Log lines from other threads, printed on the main thread at most one per Update;
    /// AddMuThreadDebugQueue fills it.
    /// </summary>
    Queue m_MultiThreadDebugQueue = new Queue();
    /// <summary>
    /// Complete frames, each with its 2-byte length prefix still attached. The receive thread fills
    /// it and the main thread drains it in TeldatiaAPIDequeue.
    /// </summary>
    private Queue<byte[]> m_PacketByteQueue = new Queue<byte[]>();
    #endregion
    #region Socket Connect Member
    #region For Login
    public string gameServerIP = string.Empty;
    public string gameServerPort = string.Empty;
    /// <summary>
    /// Overwritten by every ConnectToServer call. On an unproxied connect, true makes ConnectAction
    /// send the game server address request, while false reports success to the caller straight
    /// away.
    /// </summary>
    public bool connectToGameServer = true;
    #endregion

    #region Socket Member
    /// <summary>
    /// Set true by StopAnotherThread and OnApplicationQuit and back to false when the receive loop
    /// exits.
    /// </summary>
    private bool _isKillingThread;

    /// <summary>
    /// True from the first pass of the receive loop until the loop ends.
    /// </summary>
    private bool _isThreadRunning;
    #endregion
    #endregion

    #region Event Delegate Member
    #region Request Login
    /// <summary>
    /// Login reply callback. ConnectAction reads it too: on a proxied success it starts a login
    /// with it, and on a failed connect it receives a made-up reply with status_code 0 and is then
    /// cleared.
    /// </summary>
    public Action<Packet.UserLoginRes> RequestLoginReaction;
    #endregion

    #region Request Update Player QuickGame Score
    public Action<Packet.UpdateUserWorldScoreRes> RequestUpdatePlayerQuickGameScoreReaction;
    #endregion

    #region Request Update Tutorial Progress
    public Action<Packet.AdvanceTutorialProgressRes> RequestTutorialProgressReaction;
    #endregion

    #region Request Room List
    public Action<Packet.RoomListRes> RequestGameListReaction;
    #endregion

    #region Request Room Open
    public Action<Packet.RoomOpenRes> RequestCreateGameReaction;
    public Action ReqCloseQuickBattleReaction;
    #endregion

    #region Request Skill Event
    public Action RequestSkillActionSuccessAction;
    public Action RequestSkillActionFailureAction;
    public Action RequestSkillActionTimeoutAction;
    #endregion

    #region Request Skill Active
    public Action<Packet.LaunchSkillRes> RequestSkillReaction;
    #endregion

    #region Clear Bonus Stage
    public Action<Packet.ClearBonusStageRes> ClearBonusStageRewardReaction;
    #endregion

    #region Ask Leaderboard Ranking
    /// <summary>
    /// Reply callbacks keyed by rank type. AskLeaderboardRanking adds an entry only for a rank type
    /// not yet present, so the first callback registered for a type stays in place.
    /// </summary>
    public Dictionary<int, Action<Packet.AskLeaderboardRankingRes>> AskLeaderboardRankingReaction = new Dictionary<int, Action<Packet.AskLeaderboardRankingRes>>();
    #endregion

    #region Request Unlock Farm
    public Action<Packet.FarmingFieldUnlockResponses> RequestUnlockFarmReaction;
    #endregion
    #endregion
  
    [Header("Runtime Ref.")]
    public Player m_Player;

    public UIManager m_UIManager;

    public StageManager m_StageManager;
    
    /// <summary>
    /// Current socket. GetHostEntryAction replaces it on each connect and the disconnect paths set
    /// it to null; both the main thread and the receive thread read it.
    /// </summary>
    private Socket _socket;

    /// <summary>
    /// Created on the first successful connect and kept across reconnects; between connections it
    /// idles because m_Socket is null or unconnected.
    /// </summary>
    private Thread ReceiveSocketThread;

    public FacebookAgent m_FacebookAgent;

    public IAPManager m_IAPManager;

  
    [Header("Runtime Param.")]
    #region Server Settings
    public ServerEnum m_CurrentSelectServer;
    public int m_CurrentSelectID;
    #endregion

    #region Game room and Player data
    /// <summary>
    /// Sent as user_sid, user_id or account_sid in many requests and written into user_id and
    /// user_sid properties by RequestSendPak; it starts at 0.
    /// </summary>
    public int m_PlayerID = 0;
    /// <summary>
    /// Room id stamped into every room-bound request; it starts at 0.
    /// </summary>
    public int m_CurrentGameID = 0;
    public bool IsGameHost = false;
    public bool IsQuickBattle = false;
    public int m_StartOrder = 0;
    public bool m_EnemyIsAI = false;
    public int m_EnemyRank = 0;
    public int m_QuickGameOrbCount = 0;
    public string m_EnemyName;
    public Packet.team m_EnemyTeam;
    public string m_EnemySNSID;
    public Sprite m_EnemyImage;
    public string m_EnemyCountry;
    #endregion

    #region Socket Connect Member
    /// <summary>
    /// Loop condition of the receive thread. ConnectAction sets it true on success;
    /// StopAnotherThread and OnApplicationQuit set it false so the loop ends on its next check.
    /// </summary>
    private bool m_MuthreadRun = false;
    
    /// <summary>
    /// The setting GAME_SERVER ("host:port", an environment variable) split in two, or null when it
    /// is not set. When set, it stands in for every entry of the server table below.
    /// </summary>
    private string[] m_ServerSetting
    {
        get
        {
            // The variable is read on every access, so m_ServerIPAddress and m_ServerPort each
            // look it up again.
            string _Setting = Environment.GetEnvironmentVariable("GAME_SERVER");
            // For example "host:9000" splits into ["host", "9000"]; m_ServerPort then parses
            // element 1 with int.Parse, which throws if that part is not a number.
            return string.IsNullOrEmpty(_Setting) ? null : _Setting.Split(':');
        }
    }

    /// <summary>
    /// Host name or address to resolve: the GAME_SERVER host when that is set, otherwise the table
    /// entry for m_CurrentSelectServer, or string.Empty for a value outside the enum.
    /// </summary>
    public string m_ServerIPAddress
    {
        get 
        {
            if (m_ServerSetting != null)
            {
                return m_ServerSetting[0];
            }
            switch(m_CurrentSelectServer)
            {
                case ServerEnum.AWS:
					return "203.0.113.17";
                case ServerEnum.DLC:
                    return "203.0.113.4";
                case ServerEnum.Alan:
                    return "192.168.40.118";
                case ServerEnum.MacMini:
                    return "192.168.40.65";
                case ServerEnum.GoogleCloud:
                    return "203.0.113.81";
                case ServerEnum.Submission:
                    return "203.0.113.99";
                case ServerEnum.GoogleCloud2:
                    return "proxy-server.example";
                case ServerEnum.Ricky:
                    return "192.168.40.21";
				case ServerEnum.Aliyun:
				    return "000.000.000.000";
                default:
                    return string.Empty;
            }       
        }
    }
    
    /// <summary>
    /// Port for the selected server. GetHostEntryAction uses it only when m_HasProxied is false or
    /// the setting is set, and uses 8080 otherwise.
    /// </summary>
    public int m_ServerPort
    {
        get 
        {
            if (m_ServerSetting != null)
            {
                return int.Parse(m_ServerSetting[1]);
            }
            // Every table entry is 8080 except one at 7890; a value outside the enum gives 0.
            switch(m_CurrentSelectServer)
            {
                case ServerEnum.AWS:
                    return 8080;
                case ServerEnum.DLC:
                    return 8080;
                case ServerEnum.Alan:
                    return 8080;
                case ServerEnum.MacMini:
                    return 8080;
                case ServerEnum.GoogleCloud:
                    return 8080;
                case ServerEnum.GoogleCloud2:
                    return 8080;
                case ServerEnum.Submission:
                    return 8080;
                case ServerEnum.Ricky:
                    return 7890;
				case ServerEnum.Aliyun:
					return 8080;
                default:
                    return 0;
            }
            
        }
    }

    /// <summary>
    /// True while the current connect is a proxied hop. ConnectToServer sets it; it picks the port
    /// in GetHostEntryAction, decides whether ConnectAction logs in or asks for the game server
    /// address, and RequestLoginServer sends a login only while it is true. A failed connect resets
    /// it to false.
    /// </summary>
    public bool m_HasProxied
    {
        get {
            return _HasProxied;
        }
        set
        {
            _HasProxied = value;
        }
    }
    public bool _HasProxied = false;

    /// <summary>
    /// Kept by the connect and disconnect code rather than read from the socket: ConnectAction sets
    /// it on success, and failure, disconnect, a read error or an unchecked send to an unconnected
    /// socket clear it.
    /// </summary>
    public bool m_IsConnected;

    /// <summary>
    /// Gate for SendPacket's checked path; every disconnect, read error and send to an unconnected
    /// socket clears it.
    /// </summary>
    public bool m_IsLoggedIn;

    public string m_PlayerCurrentCountry;
    #endregion

    #region Packet Member
    /// <summary>
    /// Result of the latest IAPManager.Initialize callback; IAPRestart sets it to false before
    /// starting again.
    /// </summary>
    private bool m_isIAPInitialOK = false;
	private TeldatiaAPIDecode m_Decode;
    /// <summary>
    /// Callback for the connect in progress, taking 1 for success and 0 for failure. Each path that
    /// calls it sets it to null right after, so it runs at most once, and the next ConnectToServer
    /// replaces it with that call's own callback.
    /// </summary>
    public Action<int> waitEventFinish;
    /// <summary>
    /// The one packet held back while SendPacket forces a login; a later packet held back the same
    /// way replaces it.
    /// </summary>
    public byte[] WaitSendData;
    #endregion

    #region Option Function
    #region Trash
    /// <summary>
    /// Sets the stored reply callbacks to null, then calls Reset on several Packet reply types. The
    /// C# events declared above and the per-rank-type leaderboard dictionary are not touched.
    /// </summary>
    public void ClearAllEvent()
    {
        RequestHandleMailReaction = null;
        RequestSendMailReaction = null;
        RequestMailListReaction = null;
        RequestUsePropReaction = null;
        RequestUnlockFarmReaction = null;
        RequestHarvestFarmReaction = null;
        RequestGachaListReaction = null;
        RequestGachaReaction = null;
        RequestPurchaseProductReaction = null;
        RequestShopDataReaction = null;
        RequestShopVerReaction = null;
        RequestUseItemReaction = null;
        RequestSyncPlayerFriendDataReaction = null;
        RequestSyncPlayerPropDataReaction = null;
        RequestSyncPlayerMonsterDataReaction = null;
        RequestSyncPlayerHeroDataReaction = null;
        RequestPlayerHeroDataReaction = null;
        RequestPlayerMonsterDataReaction = null;
        RequestPlayerPropDataReaction = null;
        RequestPlayerMapDataReaction = null;
        RequestPlayerFriendDataReaction = null;
        RequestPlayerRankDataReaction = null;
        RequestRankDataReaction = null;
        RequestPlayerAttributeDataReaction = null;
        RequestSendPakReaction = null;
        RequestFriendListReaction = null;
        RequestAppendFriendsReaction = null;
        RequestBindSNSReaction = null;
        ClearBonusStageRewardReaction = null;
        RequestSingleStageRewardReaction = null;
        RequestSingleStageRewardListReaction = null;
        RequestQuickGameBetDataReaction = null;
        RequestSingleStageListReaction = null;
        RequestCheckSingleStageReaction = null;
        RequestSingleStageReaction = null;
        RequestSkillActionSuccessAction = null;
        RequestSkillActionFailureAction = null;
        RequestSkillActionTimeoutAction = null;
        RequestSkillReaction = null;
        RequestDiscoverOrbReaction = null;
        RequestStartGameReaction = null;
        RequestBonusStageReaction = null;
        RequestSingleStageReaction = null;
        RequestLoginReaction = null;
        RequestUpdatePlayerQuickGameScoreReaction = null;
        RequestTutorialProgressReaction = null;
        RequestGameListReaction = null;
        RequestCreateGameReaction = null;
        RequestQuickBattleReaction = null;
        JoinGameReaction = null;
        EnemyRequestJoinGameReaction = null;
        EnemyRequestLeaveGameReaction = null;

        Packet.MissionListRes.Reset();
        Packet.MissionExecutionRes.Reset();
        Packet.FarmingFieldUnlockResponses.Reset();
        Packet.CheckHashCodeRes.Reset();
        Packet.UserLoginRes.Reset();

        Packet.AskServerMaintenanceRespons.Reset();
    }
    #endregion
    #endregion

    #region Common Function
    #region Mono State Behaviour
    /// <summary>
    /// Awake runs before any Start method of objects loaded with this one, so the server choice is
    /// settled before the first connect attempt can run.
    /// </summary>
    private void Awake()
    {
        SetDefaultServer();
        initController();
    }

    /// <summary>
    /// Picks the starting server before anything connects, based on a flag read from
    /// GameInitializer (none in the check mode's scene).
    /// </summary>
    void SetDefaultServer()
    {
        if(GameInitializer.Instance != null && GameInitializer.Instance.goToRickyServer)
        {
            m_CurrentSelectServer = ServerEnum.Ricky;
        }
        else {
            m_CurrentSelectServer = ServerEnum.GoogleCloud2;
        }
    }

    void initController()
    {
    }

	/// <summary>
	/// Unity runs Start before this object's first Update, so m_StageManager is set by the time
	/// TeldatiaAPIDequeue reads it. IAPManager and FacebookAgent are added to this same GameObject
	/// and initialised with callbacks that report later.
	/// </summary>
	private void Start()
    {
        m_Player = Player.Instance;

        m_UIManager = UIManager.Instance;

        m_StageManager = StageManager.Instance;

        m_IAPManager = gameObject.AddComponent<IAPManager>();

        m_FacebookAgent = gameObject.AddComponent<FacebookAgent>();
       
        m_IAPManager.Initialize(IAPInitial);

        m_FacebookAgent.InitialFacebook(IsFacebookInitial);
        
    }

    /// <summary>
    /// Tears down the current IAP setup, marks it not ready, and initialises again; IAPInitial
    /// stores the new result when the new attempt reports.
    /// </summary>
    public void IAPRestart()
    {
        m_IAPManager.Remove();
        m_isIAPInitialOK = false;
        m_IAPManager.Initialize(IAPInitial);
    }

    void IAPInitial(bool result)
    {
        m_isIAPInitialOK = result;
    }

    /// <summary>
    /// Sends the start-game app event whatever isInit reports.
    /// </summary>
    private void IsFacebookInitial(bool isInit)
    {
        m_FacebookAgent.AppEvent_StartGame();
    }
    /// <summary>
    /// Live check of the socket itself, unlike m_IsConnected, which is a flag kept by the connect
    /// and disconnect code.
    /// </summary>
    public bool connected 
    {
        get
        {
            return (m_Socket != null && m_Socket.Connected);
        }
    }

	/// <summary>
	/// Each frame prints at most one queued thread log line and decodes at most one received frame.
	/// </summary>
	void Update() {
        LogMultiThreadDebugQueue();

        TeldatiaAPIDequeue();
    }

	/// <summary>
	/// The decoder is created on first use and then shared by the dequeue loop and the timeout
	/// registration methods.
	/// </summary>
	private TeldatiaAPIDecode m_DecodeInstance
    {
        get
        {
            if (m_Decode == null) { 
                m_Decode = new TeldatiaAPIDecode();
            }
            return m_Decode;
        }
    }
  
	/// <summary>
	/// While a stage change is in progress nothing is decoded and CheckTimeout is not called
	/// either, so received frames wait in the queue until the change completes.
	/// </summary>
	private void TeldatiaAPIDequeue()
	{
		if (m_StageManager.m_IsChangeStageComplete == false)
        {
            return;
        }

        // Only one packet is decoded per frame. A burst of N frames takes N frames to process.
        // The receive thread fills the queue, so each side takes it under its lock.
        lock (m_PacketByteQueue)
        {
            if (m_PacketByteQueue.Count > 0)
            {
                m_DecodeInstance.SetupPacket(m_PacketByteQueue.Dequeue());
            }
        }
		
        // Called every frame the stage is ready, whether or not a frame was decoded this frame.
        m_DecodeInstance.CheckTimeout();
	}

    /// <summary>
    /// Registers a wait for the response id. eventFinish is passed first and eventTimeout second.
    /// The timeout defaults to 10, in whatever unit TeldatiaAPIDecode uses.
    /// </summary>
    public void AddTimeoutInfo(PacketType id, Action eventFinish = null, Action eventTimeout = null, int timeout = 10)
    {
		// PacketType.None stands for "no reply expected", so nothing is registered.
		if (id == PacketType.None) { 
            return;   
        }

        m_DecodeInstance.AddTimeoutInfo(id, eventFinish, eventTimeout, timeout);
    }

	public void RemoveTimeoutInfo(PacketType id)
    {
        if (id == PacketType.None)
        {
            return;
        }

        m_DecodeInstance.RemoveTimeoutInfo(id);
    }
    #endregion
  #region Debug
    void LogMultiThreadDebugQueue()
    {
        if (m_MultiThreadDebugQueue.Count > 0)
        {
            Debug.Log("[MuThread]"+m_MultiThreadDebugQueue.Dequeue());
        }
    }
    #endregion

    #region Connection Functions
    /// <summary>
    /// Connects with no explicit address and connectToGameServer false. On one of the three
    /// unproxied servers a successful connect is then reported back as 1 without sending the game
    /// server address request.
    /// </summary>
    public void ConnectToProxy(Action<int> eventFinish = null)
    {
        ConnectToServer(eventFinish,null,false);
    }

    /// <summary>
    /// The connect starts after a 5 second wait on a coroutine, so it never happens if this
    /// GameObject is deactivated or destroyed during the wait.
    /// </summary>
    public void DelayConnectToServer(Action<int> eventFinish = null, string[] _Address = null, bool _connectToGameServer = true)
    {
        StartCoroutine(waitAndConnectToServer(eventFinish,_Address,_connectToGameServer));
    }
    IEnumerator waitAndConnectToServer(Action<int> eventFinish = null, string[] _Address = null, bool _connectToGameServer = true)
    {
        yield return new WaitForSeconds(5.0f);
        ConnectToServer(eventFinish, _Address, _connectToGameServer);
    }
    /// <summary>
    /// Chooses the proxied flag and target host, stores the caller's callback, and starts an async
    /// DNS lookup that WaitHostEntryCoroutine picks up on the main thread. For a server outside the
    /// three special ones, _Address becomes [m_ServerIPAddress, "8080"] and m_HasProxied is true,
    /// whatever the caller passed. For one of the three with _Address null, m_HasProxied is false
    /// and the host comes from m_ServerIPAddress; with an address given, m_HasProxied is true and
    /// the host is _Address[0].
    /// </summary>
    public void ConnectToServer(Action<int> eventFinish = null, string[] _Address = null, bool _connectToGameServer = true)
    {
        connectToGameServer = _connectToGameServer;
        if(m_CurrentSelectServer != ServerEnum.Ricky && m_CurrentSelectServer != ServerEnum.GoogleCloud2 && m_CurrentSelectServer != ServerEnum.DLC)
        {
            m_HasProxied = true;
            _Address = new string[2];
            _Address[0] = m_ServerIPAddress;
            _Address[1] = "8080";
        }else{
            m_HasProxied = false;
        }

        // An explicit address always marks the connect as a proxied hop.
        if (_Address != null)
        {
            m_HasProxied = true;
        }

        waitEventFinish = eventFinish;

        string targetIP = string.Empty;
        if (_Address != null)
        {
            targetIP = _Address[0];
        }
        else
        {
            targetIP = m_ServerIPAddress;
        }
                    
		// Cleared before the lookup starts so that the value from an earlier lookup does not end
		// the new wait at once.
		getHostEntryFlag = false;
		Dns.BeginGetHostEntry(targetIP,new AsyncCallback(GetHostEntryReaction),m_Socket);
		waitHostEntryCoroutineFlag = true;
		StartCoroutine(WaitHostEntryCoroutine());   
    }
	
	/// <summary>
	/// Hand-off between the DNS callback on a pool thread and the main-thread coroutine: the
	/// callback stores the result first and sets the flag last.
	/// </summary>
	bool getHostEntryFlag;
	IAsyncResult getHostEntryResult;
	IPHostEntry resultHostEntry;
	/// <summary>
	/// Runs on a pool thread. If EndGetHostEntry throws, no entry is kept and the flag is still
	/// set, so GetHostEntryAction reports the failure.
	/// </summary>
	private void GetHostEntryReaction(IAsyncResult _result)
	{
        getHostEntryResult = _result;
        try
        {
            resultHostEntry = Dns.EndGetHostEntry(_result);
        }
        catch
        {
            resultHostEntry = null;
        }
		getHostEntryFlag = true;
	}
	bool connectFlag;
	IAsyncResult connectResult;
	/// <summary>
	/// These two keep the wait coroutines polling. DisconnectFromServer clears both, and a
	/// coroutine that finds its flag cleared ends without acting on the result.
	/// </summary>
	bool waitConnectCoroutineFlag;
	bool waitHostEntryCoroutineFlag;
	
	/// <summary>
	/// Polls once per frame until the lookup finishes or the wait is cancelled. The flag is tested
	/// again after the loop so that a cancelled wait ends without going on to connect.
	/// </summary>
	private IEnumerator WaitHostEntryCoroutine()
	{
		while(!getHostEntryFlag && waitHostEntryCoroutineFlag)
		{
			yield return null;
		}
		
		if (waitHostEntryCoroutineFlag)
		{
			waitHostEntryCoroutineFlag = false;
			GetHostEntryAction();
		}
	}
	
	/// <summary>
	/// Only the first resolved address is used. SocketClient builds the socket from that address
	/// and the selected port string, and the endpoint is then built from its resultServerIp.
	/// </summary>
	private void GetHostEntryAction()
	{
		if (getHostEntryResult.IsCompleted && resultHostEntry != null)
		{
			string _IP = resultHostEntry.AddressList[0].ToString();
			SocketClient socketClient = new SocketClient(_IP,m_ServerPort.ToString());
			m_Socket  = socketClient.socketClient;
			
			IPAddress _IPAddress = IPAddress.Parse(socketClient.resultServerIp);
			// A proxied hop always uses 8080, unless the setting names the port. Otherwise the
			// selected server's port is used, for example 7890 for Ricky.
			int _Port = !m_HasProxied || m_ServerSetting != null ? m_ServerPort : 8080;
			IPEndPoint ipEnd = new IPEndPoint(_IPAddress, _Port);
					
			// Cleared before BeginConnect for the same reason getHostEntryFlag is cleared before
			// the lookup.
			connectFlag = false;
			
			m_Socket.BeginConnect(ipEnd, new AsyncCallback(ConnectReaction), m_Socket);
			waitConnectCoroutineFlag = true;
			StartCoroutine(WaitConnectCoroutine());
		}
		else
		{ 
			// If the lookup failed or is not complete, the caller is told 0 and its callback is
			// cleared, so it runs once at most.
			if (waitEventFinish != null)
			{
				waitEventFinish(0);
				waitEventFinish = null;
			}
		}
	}

	/// <summary>
	/// Runs on a pool thread. A refused or failed connect throws in EndConnect; the flag is still
	/// set, and ConnectAction finds the socket unconnected and takes its failure branch.
	/// </summary>
	private void ConnectReaction(IAsyncResult _result)
	{
        connectResult = _result;
        try
        {
            m_Socket.EndConnect(_result);
        }
        catch
        {

        }
		connectFlag = true;	
	}
	
	/// <summary>
	/// Same polling pattern as WaitHostEntryCoroutine, ending in ConnectAction unless
	/// DisconnectFromServer cancelled the wait.
	/// </summary>
	private IEnumerator WaitConnectCoroutine()
	{
		while(!connectFlag && waitConnectCoroutineFlag)
		{
			yield return null;
		}
		
		if (waitConnectCoroutineFlag)
		{
			waitConnectCoroutineFlag = false;
			ConnectAction();
		}
	}
	
	/// <summary>
	/// Main-thread end of a connect. On success it starts the receive loop and then asks for the
	/// game server address, reports 1, or logs in; on failure it tears the socket down, resets the
	/// connection flags and answers a waiting login with status_code 0. The last block decides
	/// whether waitEventFinish hears the result now or later.
	/// </summary>
	private void ConnectAction()
	{
		int _IsSuccess = 0;
		if (connectResult.IsCompleted && m_Socket.Connected)
		{
			_IsSuccess = 1;
            // Set before the thread check: a thread kept from an earlier connect goes on looping,
            // and a new thread is made only when ReceiveSocketThread is null.
            m_MuthreadRun = true;

            if (ReceiveSocketThread == null)
            {
                ReceiveSocketThread = new Thread(ReceiveSocket);
                // A background thread does not keep the process running at exit.
                ReceiveSocketThread.IsBackground = true;
                ReceiveSocketThread.Start();
            }

			m_IsConnected = true;
			
            // Unproxied hop: with connectToGameServer true it sends the address request and leaves
            // waitEventFinish set; with it false the caller hears 1 here.
            if (m_HasProxied == false)
            {
                if (connectToGameServer == true)
                {
                    RequestGameServerAddress();
                }
                else if (waitEventFinish != null)
                {
                    waitEventFinish(1);
                    waitEventFinish = null;
                }   
            }
            else if (RequestLoginReaction != null)
            {
                // A proxied hop logs in only if a login callback is waiting, which
                // RequestLoginServer leaves behind when it had to connect first.
                RequestLoginServer(RequestLoginReaction);
            }
            
		}
		else
		{
			// Closed shuts the socket down only if it still reports connected;
			// DisconnectFromServer then cancels the wait flags and empties the reassembly buffer.
			Closed();
			m_HasProxied = false;
			m_IsConnected = false;
            m_IsLoggedIn = false;
			DisconnectFromServer();
			
			if (RequestLoginReaction != null)
			{
				// A made-up reply with status_code 0 tells the login caller the connect failed;
				// SendPacketReaction treats any code other than 1 as failure and drops the
				// held-back packet.
				Packet.UserLoginRes _UserLoginRes = new Packet.UserLoginRes();
				_UserLoginRes.status_code = 0;
				RequestLoginReaction(_UserLoginRes);
                RequestLoginReaction = null;
			}
		}
        // Servers other than Ricky, GoogleCloud2 and DLC report the result here on every connect.
        // The special three report a success here only once they are proxied, which means after
        // the second hop; a failure is reported on either hop.
        if (m_CurrentSelectServer != ServerEnum.Ricky && m_CurrentSelectServer != ServerEnum.GoogleCloud2 && m_CurrentSelectServer != ServerEnum.DLC)
        {
            if (waitEventFinish != null)
            {
                waitEventFinish(_IsSuccess);
                waitEventFinish = null;
            }
        }
		else if((m_HasProxied || _IsSuccess == 0) && waitEventFinish != null)
		{
			waitEventFinish(_IsSuccess);
			waitEventFinish = null;
		}


    }
    
    /// <summary>
    /// Cancels both wait coroutines, closes and drops the socket, and clears the connection flags
    /// and the reassembly buffer. It runs on the main thread, or on the receive thread after a
    /// failed read; m_HasProxied is left as it is.
    /// </summary>
    public void DisconnectFromServer()
    {
        try
        {
            waitConnectCoroutineFlag = false;
            waitHostEntryCoroutineFlag = false;
        }
        catch (Exception error)
        {
            
        }
        if (m_Socket != null)
        {
            m_Socket.Close();
            m_Socket = null;
        }

        m_IsConnected = false;
        m_IsLoggedIn = false;

        m_Socket = null;
       
        // Any partial frame is dropped here, so the next connection's bytes start a fresh frame.
        m_ByteBufferList.Clear();
    }

    /// <summary>
    /// Thread.Abort ends the receive thread, and m_MuthreadRun is cleared as well so a loop still
    /// running stops at its next check. Clearing ReceiveSocketThread lets the next successful
    /// connect create a new thread.
    /// </summary>
    public void StopAnotherThread()
    {
        if (ReceiveSocketThread != null)
            ReceiveSocketThread.Abort();

        m_MuthreadRun = false;
        _isKillingThread = true;
        ReceiveSocketThread = null;
    }
    #endregion

    #region Socket Function

    private Socket m_Socket
    {
        get
        {
            return _socket;
        }
        set
        {
            _socket = value;
        }
    }

    /// <summary>
    /// Shutdown and Close are attempted only on a socket that still reports connected; the
    /// reference is dropped in every case.
    /// </summary>
    private void Closed()
    {
        if(m_Socket != null && m_Socket.Connected)
        {
            m_Socket.Shutdown(SocketShutdown.Both);
            m_Socket.Close();
        }
       
        m_Socket = null;
    }

    /// <summary>
    /// Receive-thread loop. Each pass makes one blocking Receive into a 409600-byte buffer and
    /// copies out the bytes read. A read that is exactly one whole frame goes straight to
    /// m_PacketByteQueue; anything else goes through AddByteBuffer, which cuts frames out of the
    /// gathered bytes. The loop sleeps 1 ms between passes and while there is no connected socket.
    /// </summary>
    private void ReceiveSocket()
    {
        while (m_MuthreadRun)
        {
            _isThreadRunning = true;
            if (m_Socket == null || !m_Socket.Connected)
            {
                Thread.Sleep(1);
                continue;
            }

            // IsConnected is a separate check from the Connected property; when it fails the link
            // is torn down and the loop goes back to idling.
            if (!m_Socket.IsConnected())
            {
                DisconnectFromServer();
                continue;
            }

            try
            {
                byte[] _Buffer = new byte[409600];
                // Receive blocks until data arrives; a return of 0 adds nothing, and the loop goes
                // on to its next pass.
                int _Length = m_Socket.Receive(_Buffer);
                if (_Length > 0)
                {
                    byte[] _InData = new byte[_Length];
                    Array.Copy(_Buffer, _InData, _Length);

                    // A read too short to hold a length, or one that follows bytes still waiting
                    // in the reassembly buffer, joins that buffer.
                    if (_Length > 1 && m_ByteBufferList.Count == 0)
                    {
                        // Fast path, for example a 7-byte read starting 00 05: the length is 5 and
                        // 7 − 2 = 5, so the read is queued as it is, prefix included. A 9-byte
                        // read with the same prefix fails the test and goes to the buffer, where
                        // the 7-byte frame is cut out and the last 2 bytes wait for more data.
                        byte[] _LenBuf = new byte[2];
                        Array.Copy(_InData, 0, _LenBuf, 0, 2);
                        // The prefix is big-endian; reversing lets BitConverter read it on a
                        // little-endian host.
                        Array.Reverse(_LenBuf);
                        Int16 _ReceiveLen = BitConverter.ToInt16(_LenBuf, 0);
                        if (_InData.Length - 2 == _ReceiveLen)
                        {
                            // This lock pairs with the one in TeldatiaAPIDequeue on the main
                            // thread.
                            lock (m_PacketByteQueue) m_PacketByteQueue.Enqueue(_InData);
                        }
                        else
                        {
                            AddByteBuffer(_InData);
                        }
                    }
                    else
                    {
                        AddByteBuffer(_InData);
                    }
                }
            }
            catch (Exception error)
            {
                // If m_Socket is already null when a read throws, nothing is reported; otherwise
                // the flags are cleared, the loss is reported and the socket is torn down.
                if (m_Socket != null)
                {
                    m_IsConnected = false;
                    m_IsLoggedIn = false;
                    if (OnLostConnect != null)
                    {
                        // OnLostConnect is raised on this background thread, so its handlers run
                        // off Unity's main thread.
                        OnLostConnect(this, EventArgs.Empty);
                    }

                    DisconnectFromServer();
                }

                // continue skips the 1 ms sleep; the next pass finds m_Socket null and idles.
                continue;
            }
            Thread.Sleep(1);
        }

        _isThreadRunning = false;
        _isKillingThread = false;
    }

    /// <summary>
    /// Cuts whole frames from the front of the buffer, one per call, recursing after each. Example:
    /// 12 buffered bytes starting 00 03 hold a 5-byte frame, leaving 7; if those start 00 08, then
    /// 7 − 2 = 5 is less than 8 and they wait.
    /// </summary>
    private void CheckByteBuffer()
    {
        int _NowLen;

        // More than two bytes must be buffered before the length is read, so a lone 2-byte prefix
        // waits for more data.
        if (m_ByteBufferList.Count > 2)
        {
            byte[] _LenBuf = new byte[2];
            Array.Copy(m_ByteBufferList.ToArray(), 0, _LenBuf, 0, 2);
            Array.Reverse(_LenBuf);
            _NowLen = BitConverter.ToInt16(_LenBuf, 0);

            if (m_ByteBufferList.Count - 2 >= _NowLen)
            {
                byte[] _InData = new byte[_NowLen + 2];
                Array.Copy(m_ByteBufferList.ToArray(), 0, _InData, 0, _NowLen + 2);

                lock (m_PacketByteQueue) m_PacketByteQueue.Enqueue(_InData);

                m_ByteBufferList.RemoveRange(0, _NowLen + 2);

                CheckByteBuffer();
            }
        }
    }

    /// <summary>
    /// Appends the read to the buffer and at once cuts out every frame it completes.
    /// </summary>
    private void AddByteBuffer(byte[] _ByteAry)
    {
        List<byte> _NowList = new List<byte> (_ByteAry);
        m_ByteBufferList.AddRange(_NowList);
        CheckByteBuffer();
    }
    #endregion

    #region Packet Function
    /// <summary>
    /// Builds the payload as the 4-byte packet id, reversed to big-endian on a little-endian host,
    /// followed by the serialized object; for example id 2001 (0x000007D1) becomes 00 00 07 D1.
    /// checkLogin defaults to false here, unlike the byte[] overload.
    /// </summary>
    public void SendPacket<CLASSTYPE>(int id, CLASSTYPE package, PacketType responseID = PacketType.None, Action eventFinish = null, Action eventTimeout = null, int timeout = 10, Action<SendError> eventError = null, bool checkLogin = false) where CLASSTYPE : new()
    {
        List<byte> _Data = new List<byte> ();

        byte [] _IdData = System.BitConverter.GetBytes(id);

        Array.Reverse(_IdData);

        _Data.AddRange (new List<byte>(_IdData));

        byte[] _DataBytes = ProtoLoader.serializeProtoObject(package);

        _Data.AddRange (new List<byte>(_DataBytes));

        if (responseID != PacketType.None)
        {
            // The wait is registered before the send and is not removed if the send then fails.
            AddTimeoutInfo(responseID, eventFinish, eventTimeout, timeout);
        }

        SendPacket (_Data.ToArray(), checkLogin, eventError);
    }

    /// <summary>
    /// Frames the payload with a 2-byte big-endian length and sends it, blocking the calling thread
    /// up to 5 seconds for the send to finish. The checked path (_CheckLogin true, which most
    /// request methods use) needs a login first and holds back one packet while logging in; the
    /// unchecked path, used for the address request and the login itself, needs only a connected
    /// socket. Returns true only when the send finished in time.
    /// </summary>
    public bool SendPacket(byte[] _Data, bool _CheckLogin = true, Action<SendError> eventError = null)
    {     
        if (_CheckLogin)
        {
            // The caller hears NotLogin at once, yet the packet is kept in WaitSendData and
            // SendPacketReaction sends it after a successful login, so it can still go out later.
            if (!m_IsLoggedIn)
            {
                if (eventError != null)
                {
                    eventError(SendError.NotLogin);
                }
                WaitSendData = _Data;
                RequestLoginServer(SendPacketReaction);
                return false;
            }
        
            if (m_Socket == null)
            {
                if (eventError != null)
                {
                    eventError(SendError.NullSocket);
                }
                return false;
            }
        
            if (m_Socket.Connected == false)
            {
                m_Socket.Close();
                m_IsLoggedIn = false;
                if (eventError != null)
                {
                    eventError(SendError.Disconnected);
                }
                return false;
            }
        

            try
            {
                // The length prefix is a signed 16-bit value, so 32767 is the largest payload it
                // can describe; a larger payload returns false, and on this path no eventError is
                // raised.
                if (_Data.Length > 32767)
                {
                    return false;
                }

                // Example: a 300-byte payload gives 300 = 0x012C, written as 01 2C, for 302 bytes
                // on the wire.
                short _Len = (short)_Data.Length; 
                byte[] _LenBuf = BitConverter.GetBytes(_Len);
                Array.Reverse(_LenBuf);

                byte[] _OutData = new byte[_LenBuf.Length + _Data.Length];

                Array.Copy(_LenBuf, 0, _OutData, 0, _LenBuf.Length);
                Array.Copy(_Data, 0, _OutData, _LenBuf.Length, _Data.Length);
            
                IAsyncResult _AsyncSend = m_Socket.BeginSend(_OutData, 0, _OutData.Length, SocketFlags.None
                                                             , new AsyncCallback (SendCallback), m_Socket);

                // WaitOne blocks the caller, normally the main thread, for up to 5000 ms; on
                // timeout the socket is closed and false is returned.
                bool _IsSuccess = _AsyncSend.AsyncWaitHandle.WaitOne (5000, true);
                if (_IsSuccess == false)
                {
                    m_Socket.Close();
                }

                return _IsSuccess;
            }
            catch (Exception error)
            {
                if (eventError != null)
                {
                    eventError(SendError.Exception);
                }
                return false;
            }
        }
        else
        {
            // Unchecked path: no login is needed, so the address and login requests can go out
            // before any login has succeeded.
            if (m_Socket == null)
            {
                if (eventError != null)
                {
                    eventError(SendError.NullSocket);
                }
                return false;
            }


            if (m_Socket.Connected == false)
            {
                m_Socket.Close();
                m_IsConnected = false;
                m_IsLoggedIn = false;
                if (eventError != null)
                {
                    eventError(SendError.Disconnected);
                }
                return false;
            }


            try
            {
                // Unlike the checked path, an oversize payload here is reported to eventError as
                // SendError.Exception.
                if (_Data.Length > 32767)
                {
                    if (eventError != null)
                    {
                        eventError(SendError.Exception);
                    }
                    return false;
                }

                short _Len = (short)_Data.Length;
                byte[] _LenBuf = BitConverter.GetBytes(_Len);
                Array.Reverse(_LenBuf);

                byte[] _OutData = new byte[_LenBuf.Length + _Data.Length];

                Array.Copy(_LenBuf, 0, _OutData, 0, _LenBuf.Length);
                Array.Copy(_Data, 0, _OutData, _LenBuf.Length, _Data.Length);

                IAsyncResult _AsyncSend = m_Socket.BeginSend(_OutData, 0, _OutData.Length, SocketFlags.None
                                                             , new AsyncCallback(SendCallback), m_Socket);

                // A timeout here returns false and leaves the socket open.
                bool _IsSuccess = _AsyncSend.AsyncWaitHandle.WaitOne(5000, true);

                return _IsSuccess;
            }
            catch (Exception error)
            {
                if (eventError != null)
                {
                    eventError(SendError.Exception);
                }
                return false;
            }
        }

    }

    /// <summary>
    /// Login reply for a packet held back by SendPacket. Status 1 sends WaitSendData again through
    /// the checked path; any other status disconnects and drops it, so the status_code 0 reply from
    /// a failed connect discards the held packet.
    /// </summary>
    private void SendPacketReaction(Packet.UserLoginRes _LoginResp)
    {
        if (_LoginResp.status_code == 1)
        {
            SendPacket(WaitSendData);
        }
        else
        {
            DisconnectFromServer();
            m_IsConnected = false;
            m_IsLoggedIn = false;
            WaitSendData = null;
        }
    }

    private void ConnectCallback(IAsyncResult _AsyncConnect)
    {
        
    }

    /// <summary>
    /// Passed to BeginSend only; SendPacket learns the outcome from the wait handle instead.
    /// </summary>
    private void SendCallback(IAsyncResult _AsyncSend)
    {

    }
    
    /// <summary>
    /// Stops the receive loop, closes the socket and aborts the thread so nothing keeps reading at
    /// exit, then tears down IAP.
    /// </summary>
    void OnApplicationQuit()
    {
        m_MuthreadRun = false;
        _isKillingThread = true;

        if (m_Socket != null)
        {
            m_Socket.Disconnect(false);
            m_Socket.Close();
            m_Socket = null;
        }

        if (ReceiveSocketThread != null)
        {
            ReceiveSocketThread.Abort();
        }
        ReceiveSocketThread = null;

        m_IAPManager.Remove();
    }
    #endregion

    #region Game Management
    /// <summary>
    /// Sends packet 10001 on the unchecked path, since this first hop has no login yet. The request
    /// carries the app version as a number and the supported texture format.
    /// </summary>
    public void RequestGameServerAddress(Action<int> eventFinish = null)
    {
        // Only stored here; ConnectAction calls this method with no argument, so in that case the
        // field becomes null.
        requestGameServerAddressFinishEvent = eventFinish;

        string[] _VersionAry = GameInitializer.Instance.Version.Split('.');
        string _VersionStr = _VersionAry[0].PadLeft(3, '0') + _VersionAry[1].PadLeft(3, '0') + _VersionAry[2].PadLeft(3, '0') + _VersionAry[3].PadLeft(4, '0');

        long _Version = 0;
        long.TryParse(_VersionStr, out _Version);

        int _PakType = 10001;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AskServerPathRequest _Pak = new Packet.AskServerPathRequest();
        _Pak.version_code = _Version;
        _Pak.image_type = (int)GameInitializer.Instance.supportTextureFormat;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));

        SendPacket(_SendList.ToArray(), false);
    }

    public Action<int> requestGameServerAddressFinishEvent;

    /// <summary>
    /// Stores the reply callback first, then either sends the login (packet 1001) on an open
    /// proxied link or starts a connect. In the connect case ConnectAction uses the stored callback
    /// to log in after a proxied success, or answers it with status_code 0 on failure.
    /// </summary>
    public void RequestLoginServer(Action<Packet.UserLoginRes> _RequestLoginReaction = null, Action<SendError> eventError = null)
    {
        RequestLoginReaction = _RequestLoginReaction;
     
        if (m_IsConnected && m_HasProxied)
        {
            int _PakType = 1001;
            byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
            Array.Reverse(_PakTypeBuf);

            Packet.UserLogin _Pak = new Packet.UserLogin();
            _Pak.user_access_token = m_Player.GetLoginToken();
            // login_type is 0 for an unbound account and 1 for a bound one; user_access_id joins
            // the stored profile id and mail with a comma.
            _Pak.login_type = m_Player.m_LocalData.m_IsBind == false ? 0 : 1;
            _Pak.user_access_id = m_Player.m_LocalData.m_FacebookID + "," + m_Player.m_LocalData.m_FacebookMail;
            _Pak.user_sns_nickname = MonoSingleton<Player>.Instance.m_LocalData.m_FacebookName;
            _Pak.user_sns_nickname = string.IsNullOrEmpty(_Pak.user_sns_nickname) == false ? _Pak.user_sns_nickname : "-";
            byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

            List<byte> _SendList = new List<byte>();
            _SendList.AddRange(new List<byte>(_PakTypeBuf));
            _SendList.AddRange(new List<byte>(_PakBytes));

            SendPacket(_SendList.ToArray(), false, eventError);
        }
        else
        {
            ConnectToServer();
        }
    }
    
    /// <summary>
    /// Result-only overload: score is always 0. The other overload sends the caller's own packet
    /// with only room_id overwritten.
    /// </summary>
    public void RequestUpdatePlayerQuickGameScore(int _Result, Action<Packet.UpdateUserWorldScoreRes> _RequestUpdatePlayerQuickGameScoreReaction = null)
    {
        RequestUpdatePlayerQuickGameScoreReaction = _RequestUpdatePlayerQuickGameScoreReaction;

        int _PakType = 1013;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.UpdateUserWorldScore _Pak = new Packet.UpdateUserWorldScore();
        _Pak.battle_status = _Result;
        _Pak.room_id = m_CurrentGameID;
        _Pak.score = 0;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray(), true, null);
    }

    public void RequestUpdatePlayerQuickGameScore(Packet.UpdateUserWorldScore _Pak, Action<Packet.UpdateUserWorldScoreRes> _RequestUpdatePlayerQuickGameScoreReaction = null)
    {
        RequestUpdatePlayerQuickGameScoreReaction = _RequestUpdatePlayerQuickGameScoreReaction;

        int _PakType = 1013;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray(), true, null);
    }

    /// <summary>
    /// Uses packet 1019, the same id as RequestAdvanceTutorialProgress; this one takes an enum
    /// value and keeps a reply callback, the other takes a raw int and keeps none.
    /// </summary>
    public void RequestTutorialProgress(TutorialProgress _Progress, Action<Packet.AdvanceTutorialProgressRes> _RequestTutorialProgressReaction = null)
    {
        RequestTutorialProgressReaction = _RequestTutorialProgressReaction;

        int _PakType = 1019;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AdvanceTutorialProgressReq _Pak = new Packet.AdvanceTutorialProgressReq();
        _Pak.tutorial_phase = (int)_Progress;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray(), true, null);
    }

    /// <summary>
    /// The request methods from here on mostly share one pattern: store the reply callback, write
    /// the packet type as 4 big-endian bytes, serialize the request, append it, and send on the
    /// checked path. Only the differences are noted below.
    /// </summary>
    public void RequestGameList(float _Latitude, float _Longitude, Action<Packet.RoomListRes> _RequestGameListReaction = null)
    {   
        RequestGameListReaction = _RequestGameListReaction;

        int _PakType = 2001;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.RoomList _Pak = new Packet.RoomList();
        _Pak.latitude = _Latitude;
        _Pak.longitude = _Longitude;

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestCreateGame(float _Latitude, float _Longitude, Action<Packet.RoomOpenRes> _RequestCreateGameReaction = null)
    {
        RequestCreateGameReaction = _RequestCreateGameReaction;

        int _PakType = 2003;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.RoomOpen _Pak = new Packet.RoomOpen();
        _Pak.room_name = MonoSingleton<Player>.Instance.GetPlayerName();
        _Pak.team_data = m_Player.m_LocalData.m_CurrentTeam;
        // "-" marks an unbound account, the same marker SetEnemySNSID tests when picking the
        // opponent's picture.
        _Pak.sns_id = m_Player.m_LocalData.m_IsBind == false ? "-" : m_Player.m_LocalData.m_FacebookID;
        _Pak.latitude = _Latitude;
        _Pak.longitude = _Longitude;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestCloseQuickBattle(Action _ReqCloseQuickBattleReaction = null)
    {
        int _PakType = 2037;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.CloseBattleRoom _Pak = new Packet.CloseBattleRoom();
        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    public Action<Packet.QuickBattleRes,Packet.QuickBattleStart> RequestQuickBattleReaction;

    /// <summary>
    /// Clears IsGameHost before matching; the reply callback takes both the reply and the start
    /// packet. Position is sent as 0,0 with distance 10000.
    /// </summary>
    public void RequestQuickBattle ( Action<Packet.QuickBattleRes, Packet.QuickBattleStart> _RequestQuickBattleReaction)
    {      
        RequestQuickBattleReaction = _RequestQuickBattleReaction;
        IsGameHost = false;	
		
        int _PakType = 2101;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.QuickBattle _Pak = new Packet.QuickBattle();
        _Pak.latitude = 0.00;
        _Pak.longitude = 0.00;
        _Pak.distance = 10000.00;
        _Pak.player_name = m_Player.GetPlayerName();
        _Pak.sns_id = m_Player.m_LocalData.m_IsBind == false ? "-" : m_Player.m_LocalData.m_FacebookID;
        _Pak.team_data = m_Player.m_LocalData.m_CurrentTeam;
 
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.RoomJoinRes, Packet.room> JoinGameReaction;
    public Action<Packet.RoomJoin> EnemyRequestJoinGameReaction;
    public Packet.room WaitJoinGameInfoData;

    /// <summary>
    /// Keeps the chosen room in WaitJoinGameInfoData next to the callback, which takes both the
    /// reply and a room. An unbound player joins under the fixed name "KeyMan" with sns_id "-".
    /// </summary>
    public void RequestJoinGame(Packet.room _GameInfoData, Action<Packet.RoomJoinRes, Packet.room> _JoinGameReaction = null)
    {
        WaitJoinGameInfoData = _GameInfoData;
        JoinGameReaction = _JoinGameReaction;
        
        int _PakType = 2005;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.RoomJoin _Pak = new Packet.RoomJoin();
        _Pak.status_code = 0;
        _Pak.room_id = _GameInfoData.id;
        _Pak.team_data = m_Player.m_LocalData.m_CurrentTeam;
        _Pak.player_name = m_Player.m_LocalData.m_IsBind == false ? "KeyMan" : m_Player.m_RemoteData.account_nickname;
        _Pak.country = m_PlayerCurrentCountry;
        _Pak.sns_id = m_Player.m_LocalData.m_IsBind == false ? "-" : m_Player.m_LocalData.m_FacebookID;
        _Pak.standing_data = MonoSingleton<Player>.Instance.m_RemoteData.standing_data;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    /// <summary>
    /// Copies the joining opponent's details and then resolves the picture. m_EnemyTeam is set
    /// before SetEnemySNSID because the icon path for a "-" id is built from m_EnemyTeam.captain.
    /// </summary>
    public void EnemyJoinGame(Packet.RoomJoin _RoomJoinPak)
    {
        m_EnemyCountry = _RoomJoinPak.country;
        m_EnemyTeam = _RoomJoinPak.team_data;
        m_EnemyName = _RoomJoinPak.player_name;
        m_EnemyRank = _RoomJoinPak.standing_data.battle_rank;

        SetEnemySNSID(_RoomJoinPak.sns_id);
        
        // Refreshes the match room now; the picture arrives later and triggers a second refresh.
        m_UIManager.m_UILobby.m_UIMatchRoom.RefreshEnemyInfo();
    }

    public Action<Packet.RoomLeave> EnemyRequestLeaveGameReaction;

    public void RequestLeaveGame()
    {
        int _PakType = 2007;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.RoomLeave _Pak = new Packet.RoomLeave();
        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());

        // Opponent details are cleared right after the send, whatever the send returned.
        ClearEnemyInfomation();
    }

    public void RequestGameInfomation(int _GameID)
    {
        int _PakType = 2009;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.RoommateData _Pak = new Packet.RoommateData();
        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestEnemyCurrentPhase()
    {
        int _PakType = 2021;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.StepNumber _Pak = new Packet.StepNumber();
        _Pak.room_id = m_CurrentGameID;
        _Pak.user_sid = m_PlayerID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.StartBonusStageRes> RequestBonusStageReaction;
    /// <summary>
    /// Clears IsGameHost and sends an empty StartBonusStage body.
    /// </summary>
    public void RequestBonusStage(Action<Packet.StartBonusStageRes> _RequestBonusStageReaction)
    {
        RequestBonusStageReaction = _RequestBonusStageReaction;
        IsGameHost = false;
     
        int _PakType = 2301;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.StartBonusStage _Pak = new Packet.StartBonusStage();
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.GameStartRes> RequestStartGameReaction;

    public void RequestStartGame(Action<Packet.GameStartRes> _RequestStartGameReaction = null)
    {
        // When m_EnemyName is string.Empty nothing is sent and the callback is not stored either.
        if (m_EnemyName == string.Empty) { return; }
        RequestStartGameReaction = _RequestStartGameReaction;
        
        int _PakType = 2015;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.GameStart _Pak = new Packet.GameStart();
        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void GetEnemyCurrentPhaseRespAction(int _PhaseIndex)
    {
        OnRequestEnemyPhaseSuccessArgs _EventArgs = new OnRequestEnemyPhaseSuccessArgs();
        _EventArgs.m_EnemyPhaseIndex = _PhaseIndex;
        
        if(OnRequestEnemyPhaseSuccess != null)
        {
            OnRequestEnemyPhaseSuccess(this, _EventArgs);
        }
    }
    #endregion
    
    #region Discover Orb And End Round

    public Action<Packet.BeadTurnRes> RequestDiscoverOrbReaction;

    public void RequestDiscoverOrb(int _OrbID, Action<Packet.BeadTurnRes> _RequestDiscoverOrbReaction = null)
    {
        RequestDiscoverOrbReaction = _RequestDiscoverOrbReaction;
     
        int _PakType = 2017;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.BeadTurn _Pak = new Packet.BeadTurn();
        _Pak.room_id = m_CurrentGameID;
        _Pak.bead_id = _OrbID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    /// <summary>
    /// Like the other Send…Event and Get…Action helpers, this packs its arguments into event args
    /// and raises the event only when it has subscribers; handlers run on the caller's thread.
    /// </summary>
    public void SendDiscoverOrbEvent(int _OrbID)
    {
        OnGetEnemyDiscoverOrbArgs _EventArgs = new OnGetEnemyDiscoverOrbArgs();
        _EventArgs.m_OrbID = _OrbID;
        
        if(OnGetEnemyDiscoverOrb != null)
        {
            OnGetEnemyDiscoverOrb(this, _EventArgs);
        }
    }

    public void SendDiscoverOrbSuccessEvent()
    {
        if(OnRequestDiscoverOrbSuccess != null)
        {
            OnRequestDiscoverOrbSuccess(this, EventArgs.Empty);
        }
    }

    public void SendActionPointSuccessEvent()
    {
        if (OnSendActionPointSuccess != null)
        {
            OnSendActionPointSuccess(this, EventArgs.Empty);
        }
    }

    public void SendGetEnemyPhaseEvent(int _PhaseIndex)
    {
        OnGetEnemyPhaseIndexArgs _EventArgs = new OnGetEnemyPhaseIndexArgs();
        _EventArgs.PhaseIndex = _PhaseIndex;
        
        if(OnGetEnemyPhaseIndex != null)
        {
            OnGetEnemyPhaseIndex(this, _EventArgs);
        }
    }
    #endregion
    
    #region Skill Function

    /// <summary>
    /// Builds a one-skill skillData: the skill index and the random factor each go in as a
    /// one-element list.
    /// </summary>
    public void RequestSkillActive(int _CharacterIndex, int _SkillIndex, int _ActiveRate, int _RandomFactor)
    {
        int _PakType = 2031;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.LaunchSkill _Pak = new Packet.LaunchSkill();
        _Pak.room_id = m_CurrentGameID;

        Packet.skillData _SkillData = new Packet.skillData();
        _SkillData.character_id = _CharacterIndex;
        _SkillData.skill_id.Add(_SkillIndex);
        _SkillData.active_rate = _ActiveRate;
        _SkillData.additional_rate.Add(_RandomFactor);

        _Pak.skill_data = _SkillData;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void SendGetEnemySkillRequestEvent(int _CharacterIndex, int _SkillIndex)
    {
        OnGetSkillRequestArgs _EventArgs = new OnGetSkillRequestArgs();
        _EventArgs.m_CharacterIndex = _CharacterIndex;
        _EventArgs.m_SkillIndex = _SkillIndex;
        
        if(OnGetSkillRequest != null)
        {
            OnGetSkillRequest(this, _EventArgs);
        }
    }

    public void SendGetSkillResponseEvent(bool _IsActive, int _RandomFactor)
    {
        OnGetSkillResponseArgs _EventArgs = new OnGetSkillResponseArgs();
        _EventArgs.m_IsSkillActive = _IsActive;
        _EventArgs.m_RandomFactor = _RandomFactor;
        
        if(OnGetSkillResponse != null)
        {
            OnGetSkillResponse(this, _EventArgs);
        }
    }
    #endregion

    #region Single Stage
    public Action<Packet.SinglePlayerStageRes> RequestSingleStageReaction;
    public void RequestSingleStage(int stageID, Action<Packet.SinglePlayerStageRes> requestSingleStageReaction = null)
    {
        RequestSingleStageReaction = requestSingleStageReaction;
          
        int _PakType = 2201;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.SinglePlayerStage _Pak = new Packet.SinglePlayerStage();
        _Pak.stage_index = stageID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.CheckSingleStageRes> RequestCheckSingleStageReaction;
    public void RequestCheckSingleStage(string _StageID, Action<Packet.CheckSingleStageRes> _RequestCheckSingleStageReaction = null)
    {
        RequestCheckSingleStageReaction = _RequestCheckSingleStageReaction;
        
        int _PakType = 2203;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.CheckSingleStageReq _Pak = new Packet.CheckSingleStageReq();
        // The string stage id is turned into a number by IDConverter.GetNumericID before sending.
        _Pak.stage_id = IDConverter.GetNumericID(_StageID);
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    public Action<Packet.ReplySingleStageList> RequestSingleStageListReaction;
    public void RequestSingleStageList(Action<Packet.ReplySingleStageList> _RequestSingleStageListReaction = null)
    {
        RequestSingleStageListReaction = _RequestSingleStageListReaction;
     
        int _PakType = 2205;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AskSingleStageListReq _Pak = new Packet.AskSingleStageListReq();
        _Pak.user_id = m_PlayerID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
     
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    public Action<Packet.ReplyQuickRankTariffList> RequestQuickGameBetDataReaction;
    public void RequestQuickGameBetData(Action<Packet.ReplyQuickRankTariffList> _RequestQuickGameBetDataReaction = null)
    {
        RequestQuickGameBetDataReaction = _RequestQuickGameBetDataReaction;

        int _PakType = 2207;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AskQuickRankTariffListReq _Pak = new Packet.AskQuickRankTariffListReq();
        _Pak.user_id = m_PlayerID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    public Action<Packet.ReplySingleStageRewardList> RequestSingleStageRewardListReaction;
    public void RequestSingleStageRewardList(int _StageID, Action<Packet.ReplySingleStageRewardList> _RequestSingleStageRewardListReaction = null)
    {
        RequestSingleStageRewardListReaction = _RequestSingleStageRewardListReaction;

        int _PakType = 2209;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AskSingleStageRewardList _Pak = new Packet.AskSingleStageRewardList();
        _Pak.stage_id = _StageID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.ReplySingleStageRewardClearance> RequestSingleStageRewardReaction;

    /// <summary>
    /// Field-by-field overload; the other one sends a caller-built packet and overwrites only
    /// room_id.
    /// </summary>
    public void RequestSingleStageReward(int _StageID, int _StageScore, Action<Packet.ReplySingleStageRewardClearance> _RequestSingleStageRewardReaction = null)
    {
        RequestSingleStageRewardReaction = _RequestSingleStageRewardReaction;

        int _PakType = 2211;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AskSingleStageRewardClearance _Pak = new Packet.AskSingleStageRewardClearance();
        _Pak.stage_id = _StageID;
        _Pak.room_id = m_CurrentGameID;
        _Pak.stage_score = _StageScore;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestSingleStageReward(Packet.AskSingleStageRewardClearance _Pak, Action<Packet.ReplySingleStageRewardClearance> _RequestSingleStageRewardReaction = null)
    {
        RequestSingleStageRewardReaction = _RequestSingleStageRewardReaction;

        int _PakType = 2211;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Bonus Stage
    /// <summary>
    /// Copies each reward into the packet list one by one; an empty list sends no rewards.
    /// </summary>
    public void ClearBonusStage(int _StageID, List<Packet.UserReward> _Rewardlist, Action<Packet.ClearBonusStageRes> _ClearBonusStageReaction)
    {
        ClearBonusStageRewardReaction = _ClearBonusStageReaction;

        int _PakType = 2303;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.ClearBonusStage _Pak = new Packet.ClearBonusStage();
        _Pak.bonus_stage_id = _StageID;
        
        for(int i = 0; i < _Rewardlist.Count; i++)
        {
            _Pak.rewards_list.Add(_Rewardlist[i]);
        }
        
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Ask Leaderboard Ranking
    public void AskLeaderboardRanking(int rankType, int startIndex, int endIndex, Action<Packet.AskLeaderboardRankingRes> _AskLeaderboardRankingReaction = null)
    {
        
        // A second call for the same rankType keeps the callback stored by the first, and a null
        // callback stored first stays as well.
        if (!AskLeaderboardRankingReaction.ContainsKey(rankType))
        {
            AskLeaderboardRankingReaction.Add(rankType, _AskLeaderboardRankingReaction);
        }
        int _PakType = 2503;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AskLeaderboardRankingReq _Pak = new Packet.AskLeaderboardRankingReq();
        _Pak.user_access_id = m_PlayerID.ToString();
        _Pak.request_type = rankType;
        _Pak.start_index = startIndex;
        _Pak.end_index = endIndex;

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region FB
    public Action<Packet.UserAccessBindRes> RequestBindSNSReaction;

    public void RequestBindSNS(int _SNSType, string _UserID, string _UserMail, string _UserName, Action<Packet.UserAccessBindRes> _RequestBindSNSReaction = null)
    {
        RequestBindSNSReaction = _RequestBindSNSReaction;

        int _PakType = 1005;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.UserAccessBind _Pak = new Packet.UserAccessBind();
        _Pak.bind_type = _SNSType;
        _Pak.sns_access_id = _UserID;
        // The access token comes from m_Player.GetLoginToken(), not from the arguments.
        _Pak.sns_access_token = m_Player.GetLoginToken();
        _Pak.sns_nickname = _UserName;

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.AppendFriendsRes> RequestAppendFriendsReaction;

    /// <summary>
    /// Adds one UserFriend per entry, with FacebookAgent's user id as user_access_id, an empty
    /// compose_key and gift_date 0; an empty list sends none.
    /// </summary>
    public void RequestAppendFriends(List<DataCenter.FriendData> _FriendData, Action<Packet.AppendFriendsRes> _RequestAppendFriendsReaction = null)
    {
        RequestAppendFriendsReaction = _RequestAppendFriendsReaction;

        int _PakType = 1007;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AppendFriends _Pak = new Packet.AppendFriends();
        _Pak.user_id = m_PlayerID;

        foreach (var _Data in _FriendData)
        {
            Packet.UserFriend _UserFriend = new Packet.UserFriend();
            _UserFriend.compose_key = string.Empty;
            _UserFriend.friend_name =_Data.m_Name;
            _UserFriend.friend_access_id = _Data.m_SNSID;
            _UserFriend.user_access_id = m_FacebookAgent.m_UserID;
            _UserFriend.gift_date = 0;

            _Pak.user_friend.Add(_UserFriend); 
        }

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.FriendListRes> RequestFriendListReaction;

    public void RequestFriendList(Action<Packet.FriendListRes> _RequestFriendListReaction)
    {
        RequestFriendListReaction = _RequestFriendListReaction;

        int _PakType = 1009;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.FriendList _Pak = new Packet.FriendList();
        // The lookup uses the stored profile id rather than m_PlayerID.
        _Pak.user_access_id = m_Player.m_LocalData.m_FacebookID;

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Story
    public void RequestCommitStoryProgess(string _StageID, int _StageScore)
    {    
        int _PakType = 1011;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.UpdateUserMapStage _Pak = new Packet.UpdateUserMapStage();
        Packet.MapStage _MapData = new Packet.MapStage();
        // map_id packs the first four characters of the stage id: the first two times 1000000 plus
        // the next two. Example: "0305" gives 3 × 1000000 + 5 = 3000005. Shorter ids or non-digits
        // make Substring or int.Parse throw before anything is sent.
        _MapData.map_id = int.Parse(_StageID.Substring(0, 2)) * 1000000 + int.Parse(_StageID.Substring(2, 2));
        _MapData.map_score = _StageScore;
        _MapData.ComposeKey = "-";
        _Pak.map_stage.Add(_MapData);
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    /// <summary>
    /// Same packet 1019 as RequestTutorialProgress, but no reply callback is kept.
    /// </summary>
    public void RequestAdvanceTutorialProgress(int newTutorialPhase)
    {
        int _PakType = 1019;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.AdvanceTutorialProgressReq _Pak = new Packet.AdvanceTutorialProgressReq();
        _Pak.tutorial_phase = newTutorialPhase;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion
    
    #region SendPak
    /// <summary>
    /// Callbacks for the paged sync methods. Each is invoked once with the full gathered result and
    /// then set to null.
    /// </summary>
    private Action<Packet.ReplyUserRoleData> RequestSyncPlayerHeroDataReaction;
    private Action<Packet.ReplyUserPetData> RequestSyncPlayerMonsterDataReaction;
    private Action<Packet.ReplyUserItemData> RequestSyncPlayerPropDataReaction;
    private Action<Packet.ReplyUserMapStageData> RequestSyncPlayerMapDataReaction;
    private Action<Packet.ReplyUserFriendData> RequestSyncPlayerFriendDataReaction;
    
    public Action<Packet.ReplyUserRoleData> RequestPlayerHeroDataReaction;
    public Action<Packet.ReplyUserPetData> RequestPlayerMonsterDataReaction;
    public Action<Packet.ReplyUserItemData> RequestPlayerPropDataReaction;
    public Action<Packet.ReplyUserMapStageData> RequestPlayerMapDataReaction;
    public Action<Packet.ReplyUserFriendData> RequestPlayerFriendDataReaction;
    public Action<Packet.ReplyUserRankingData> RequestPlayerRankDataReaction;
    public Action<Packet.ReplyUserRankingData> RequestRankDataReaction;
    public Action<Packet.ReplyUserAttributeUnit> RequestPlayerAttributeDataReaction;
    
    /// <summary>
    /// RequestSendPakReaction keeps only the latest callback, while RequestSendPakReactionMulti
    /// gathers every callback added with _UseMultiCastDelegate.
    /// </summary>
    public Action<object> RequestSendPakReaction;
    public Action<object> RequestSendPakReactionMulti;

    /// <summary>
    /// Generic sender whose packet type is the PacketType member named exactly like T; a class
    /// named X needs PacketType.X, or Enum.Parse throws. Before serializing, public properties
    /// named room_id, user_id and user_sid are filled from m_CurrentGameID and m_PlayerID.
    /// </summary>
    public void RequestSendPak<T>(T _Pak, Action<object> _RequestSendPakReaction = null, bool _UseMultiCastDelegate = false)
    {
        if (_UseMultiCastDelegate)
        {
            RequestSendPakReactionMulti += _RequestSendPakReaction;
        }
        else
        {
            RequestSendPakReaction = _RequestSendPakReaction;
        }

        string _IDName = typeof(T).Name;
        int _PakType = (int) Enum.Parse(typeof(PacketType), _IDName);

        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        // Only properties are scanned; fields with these names keep the caller's values. A
        // property of an incompatible type makes SetValue throw, and the catch leaves it
        // unchanged.
        List<System.Reflection.PropertyInfo> _Props = new List<System.Reflection.PropertyInfo>(typeof(T).GetProperties());

        foreach (var _Prop in _Props)
        {
            if (_Prop.Name == "room_id")
            {
                try
                {
                    _Prop.SetValue(_Pak, m_CurrentGameID, null);
                }
                catch
                {

                }
            }
            if (_Prop.Name == "user_id")
            {
                try
                {
                    _Prop.SetValue(_Pak, m_PlayerID, null);
                }
                catch
                {

                }
            }
            if (_Prop.Name == "user_sid")
            {
                try
                {
                    _Prop.SetValue(_Pak, m_PlayerID, null);
                }
                catch
                {

                }
            }
        }

        byte[] _PakBytes = ProtoLoader.serializeProtoObject<T>(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    #region PlayerData
    #region Reply User Role
    /// <summary>
    /// Records gathered so far across pages; cleared when a sync starts and when it ends.
    /// </summary>
    private List<Packet.UserRole> waitSyncHeroList = new List<Packet.UserRole>();

    /// <summary>
    /// Starts a paged download of the player's roles, 10 at a time from index 1;
    /// RequestSyncPlayerHeroDataSubReaction asks for each next page until the server signals the
    /// end. A timeout greater than 0 also registers a wait on ReplyUserRoleData.
    /// </summary>
    public void RequestSyncPlayerHeroData(Action<Packet.ReplyUserRoleData> _RequestSyncPlayerHeroDataReaction = null, int timeout = 0, Action eventTimeout = null)
    {      
        waitSyncHeroList.Clear();
        // Removing before adding keeps the same delegate from being added twice when a sync is
        // started again.
        RequestSyncPlayerHeroDataReaction -= _RequestSyncPlayerHeroDataReaction;
        RequestSyncPlayerHeroDataReaction += _RequestSyncPlayerHeroDataReaction;
        SyncFundAndHero(1);
        
        if (timeout > 0)
        {
            AddTimeoutInfo(PacketType.ReplyUserRoleData, eventTimeout, null, timeout);
        }
    }
    
    /// <summary>
    /// Asks for records start through start+9, for example 1..10 and then 11..20.
    /// </summary>
    void SyncFundAndHero(int _DataStart)
    {
        RequestPlayerHeroData(10, _DataStart, _DataStart + 9, RequestSyncPlayerHeroDataSubReaction);
    }

    /// <summary>
    /// Status 2 means more pages: the next request starts at end + 1, so a page ending at 10 leads
    /// to 11..20. Status 1 or 4 ends the sync: the player's role list is replaced, teams rechecked
    /// and currency copied from attribute_data, then the reply is rewritten as one page 1..end
    /// holding every gathered role, with status 1, before the callback runs once. Any other status
    /// hands the gathered roles to the callback without touching the player.
    /// </summary>
    void RequestSyncPlayerHeroDataSubReaction(Packet.ReplyUserRoleData _RespPak)
    {
        waitSyncHeroList.AddRange(_RespPak.user_role);

        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndHero(_RespPak.header_base.end + 1);
        }
        else if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
        {
            m_Player.m_RemoteData.user_role.Clear();
            m_Player.m_RemoteData.user_role.AddRange(waitSyncHeroList);
            m_Player.CheckUserTeams();
            m_Player.m_RemoteAttData = _RespPak.attribute_data;
            m_Player.m_RemoteData.account_gold = _RespPak.attribute_data.account_gold;
            m_Player.m_RemoteData.account_emerald = _RespPak.attribute_data.account_emerald;
            m_Player.m_RemoteData.official_emerald = _RespPak.attribute_data.official_emerald;
            

            if (RequestSyncPlayerHeroDataReaction != null)
            {
                // Status 4 reaches the caller as 1.
                _RespPak.header_base.status_code = 1;
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_role.Clear();
                _RespPak.user_role.AddRange(waitSyncHeroList);
                RequestSyncPlayerHeroDataReaction(_RespPak);
                RequestSyncPlayerHeroDataReaction = null;
            }
            waitSyncHeroList.Clear();
        }
        else
        {
            if (RequestSyncPlayerHeroDataReaction != null)
            {
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_role.Clear();
                _RespPak.user_role.AddRange(waitSyncHeroList);
                RequestSyncPlayerHeroDataReaction(_RespPak);
                RequestSyncPlayerHeroDataReaction = null;
            }
            waitSyncHeroList.Clear();
        }
    }
    
    /// <summary>
    /// Stores the per-page callback and asks with data type 1.
    /// </summary>
    public void RequestPlayerHeroData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserRoleData> _RequestPlayerHeroDataReaction = null)
    {
        RequestPlayerHeroDataReaction = _RequestPlayerHeroDataReaction;
        RequestData(1, _DataCount, _DataBegin, _DataEnd);
    }
    #endregion

    #region Reply User Pet
    private List<Packet.UserPet> waitSyncMonsterList = new List<Packet.UserPet>();

    public void RequestSyncPlayerMonsterData(Action<Packet.ReplyUserPetData> _RequestSyncPlayerMonsterDataReaction = null, int timeout = 0, Action eventTimeout = null)
    {
        waitSyncMonsterList.Clear();
        RequestSyncPlayerMonsterDataReaction -= _RequestSyncPlayerMonsterDataReaction;
        RequestSyncPlayerMonsterDataReaction += _RequestSyncPlayerMonsterDataReaction;
        SyncFundAndMonster(1);

        if (timeout > 0)
        {
            AddTimeoutInfo(PacketType.ReplyUserPetData, eventTimeout, null, timeout);
        }
    }

    void SyncFundAndMonster(int _DataStart)
    {
        RequestPlayerMonsterData(10, _DataStart, _DataStart + 9, RequestSyncPlayerMonsterDataSubReaction);
    }   

    /// <summary>
    /// Same paging as the role sync, with data type 2. On completion it replaces the player's pet
    /// list and marks pets that were not there before as new.
    /// </summary>
    void RequestSyncPlayerMonsterDataSubReaction(Packet.ReplyUserPetData _RespPak)
    {
        waitSyncMonsterList.AddRange(_RespPak.user_pet);

        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndMonster(_RespPak.header_base.end + 1);
        }
        else if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
        {
            // Snapshot of the old pets, taken before the list is replaced, to find which pets are
            // new.
            List<Packet.UserPet> _tmpUserPets = new List<Packet.UserPet>();

            for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; i++)
            {
                _tmpUserPets.Add(m_Player.m_RemoteData.user_pet[i]);
            }


            m_Player.m_RemoteData.user_pet.Clear();
            m_Player.m_RemoteData.user_pet.AddRange(waitSyncMonsterList);

            // A pet is marked new when its pet_code was not in the snapshot and is not listed yet,
            // and only if m_NewCharacterIDList exists. Example: old codes {101, 102} and new {101,
            // 102, 205} add 205 once.
            for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; i++)
            {
                if (!_tmpUserPets.Exists(x => x.pet_code == m_Player.m_RemoteData.user_pet[i].pet_code)
                    && m_Player.m_LocalData.m_NewCharacterIDList != null
                    && !m_Player.m_LocalData.m_NewCharacterIDList.Exists(x => x == m_Player.m_RemoteData.user_pet[i].pet_code)
                    )
                {
                    m_Player.m_LocalData.m_NewCharacterIDList.Add(m_Player.m_RemoteData.user_pet[i].pet_code);
                }
            }


            m_Player.CheckUserPets();
            m_Player.m_RemoteAttData = _RespPak.attribute_data;
            m_Player.m_RemoteData.account_gold = _RespPak.attribute_data.account_gold;
            m_Player.m_RemoteData.account_emerald = _RespPak.attribute_data.account_emerald;
            m_Player.m_RemoteData.official_emerald = _RespPak.attribute_data.official_emerald;

            if (RequestSyncPlayerMonsterDataReaction != null)
            {
                _RespPak.header_base.status_code = 1;
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_pet.Clear();
                _RespPak.user_pet.AddRange(waitSyncMonsterList);
                RequestSyncPlayerMonsterDataReaction(_RespPak);
                RequestSyncPlayerMonsterDataReaction = null;
            }
            waitSyncMonsterList.Clear();
        }
        else
        {
            if (RequestSyncPlayerMonsterDataReaction != null)
            {
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_pet.Clear();
                _RespPak.user_pet.AddRange(waitSyncMonsterList);
                RequestSyncPlayerMonsterDataReaction(_RespPak);
                RequestSyncPlayerMonsterDataReaction = null;
            }
            waitSyncMonsterList.Clear();
        }
    }
    
    public void RequestPlayerMonsterData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserPetData> _RequestPlayerMonsterDataReaction = null)
    {
        RequestPlayerMonsterDataReaction = _RequestPlayerMonsterDataReaction;
        RequestData(2, _DataCount, _DataBegin, _DataEnd);
    }
    #endregion

    #region Reply User Item
    private List<Packet.UserItem> waitSyncPropList = new List<Packet.UserItem>();

    public void RequestSyncPlayerPropData(Action<Packet.ReplyUserItemData> _RequestSyncPlayerPropDataReaction = null, int timeout = 0, Action eventTimeout = null)
    {
        waitSyncPropList.Clear();
        RequestSyncPlayerPropDataReaction -= _RequestSyncPlayerPropDataReaction;
        RequestSyncPlayerPropDataReaction += _RequestSyncPlayerPropDataReaction;
        SyncFundAndProp(1);
        
        if (timeout > 0)
        {
            AddTimeoutInfo(PacketType.ReplyUserItemData, eventTimeout, null, timeout);
        }
    }

    void SyncFundAndProp(int _DataStart)
    {
        RequestPlayerPropData(10, _DataStart, _DataStart + 9, RequestSyncPlayerPropDataSubReaction);
    }   
    
    /// <summary>
    /// Same paging with data type 4; completion replaces the player's item list and copies
    /// currency.
    /// </summary>
    void RequestSyncPlayerPropDataSubReaction(Packet.ReplyUserItemData _RespPak)
    {
        waitSyncPropList.AddRange(_RespPak.user_item);

        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndProp(_RespPak.header_base.end + 1);
        }
        else if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
        {
            m_Player.m_RemoteData.user_item.Clear();
            m_Player.m_RemoteData.user_item.AddRange(waitSyncPropList);
            m_Player.m_RemoteAttData = _RespPak.attribute_data;
            m_Player.m_RemoteData.account_gold = _RespPak.attribute_data.account_gold;
            m_Player.m_RemoteData.account_emerald = _RespPak.attribute_data.account_emerald;
            m_Player.m_RemoteData.official_emerald = _RespPak.attribute_data.official_emerald;

            if (RequestSyncPlayerPropDataReaction != null)
            {
                _RespPak.header_base.status_code = 1;
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_item.Clear();
                _RespPak.user_item.AddRange(waitSyncPropList);
                RequestSyncPlayerPropDataReaction(_RespPak);
                RequestSyncPlayerPropDataReaction = null;
            }
            waitSyncPropList.Clear();
        }
        else
        {
            if (RequestSyncPlayerPropDataReaction != null)
            {
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_item.Clear();
                _RespPak.user_item.AddRange(waitSyncPropList);
                RequestSyncPlayerPropDataReaction(_RespPak);
                RequestSyncPlayerPropDataReaction = null;
            }
            waitSyncPropList.Clear();
        }
    }
    
    public void RequestPlayerPropData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserItemData> _RequestPlayerPropDataReaction = null)
    {
        RequestPlayerPropDataReaction = _RequestPlayerPropDataReaction;
        RequestData(4, _DataCount, _DataBegin, _DataEnd);
    }
    #endregion

    #region Reply User Map
    private List<Packet.MapStage> waitSyncMapDataList = new List<Packet.MapStage>();

    /// <summary>
    /// Map and friend syncs assign their callback instead of adding it and register no timeout.
    /// </summary>
    public void RequestSyncPlayerMapData(Action<Packet.ReplyUserMapStageData> _RequestSyncPlayerMapDataReaction = null)
    {
        waitSyncMapDataList.Clear();
        RequestSyncPlayerMapDataReaction = _RequestSyncPlayerMapDataReaction;
        SyncFundAndMapData(1);
    }

    void SyncFundAndMapData(int _DataStart)
    {
        RequestPlayerMapData(10, _DataStart, _DataStart + 9, RequestSyncPlayerMapDataSubReaction);
    }

    /// <summary>
    /// Completion here copies only the attribute and currency data to the player; the gathered map
    /// stages go to the callback alone.
    /// </summary>
    void RequestSyncPlayerMapDataSubReaction(Packet.ReplyUserMapStageData _RespPak)
    {
        waitSyncMapDataList.AddRange(_RespPak.map_stage);

        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndMapData(_RespPak.header_base.end + 1);
        }
        else if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
        {
            m_Player.m_RemoteAttData = _RespPak.attribute_data;
            m_Player.m_RemoteData.account_gold = _RespPak.attribute_data.account_gold;
            m_Player.m_RemoteData.account_emerald = _RespPak.attribute_data.account_emerald;
            m_Player.m_RemoteData.official_emerald = _RespPak.attribute_data.official_emerald;

            if (RequestSyncPlayerMapDataReaction != null)
            {
                _RespPak.header_base.status_code = 1;
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.map_stage.Clear();
                _RespPak.map_stage.AddRange(waitSyncMapDataList);
                RequestSyncPlayerMapDataReaction(_RespPak);
                RequestSyncPlayerMapDataReaction = null;
            }
            waitSyncMapDataList.Clear();
        }
        else
        {
            if (RequestSyncPlayerMapDataReaction != null)
            {
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.map_stage.Clear();
                _RespPak.map_stage.AddRange(waitSyncMapDataList);
                RequestSyncPlayerMapDataReaction(_RespPak);
                RequestSyncPlayerMapDataReaction = null;
            }
            waitSyncMapDataList.Clear();
        }
    }
    
    public void RequestPlayerMapData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserMapStageData> _RequestPlayerMapDataReaction = null)
    {
        RequestPlayerMapDataReaction = _RequestPlayerMapDataReaction;
        RequestData(8, _DataCount, _DataBegin, _DataEnd);
    }
    #endregion

    #region Reply User Friend
    private List<Packet.UserFriend> waitSyncFriendList = new List<Packet.UserFriend>();
    
    public void RequestSyncPlayerFriendData(Action<Packet.ReplyUserFriendData> _RequestSyncPlayerFriendDataReaction = null)
    {
        waitSyncFriendList.Clear();
        RequestSyncPlayerFriendDataReaction = _RequestSyncPlayerFriendDataReaction;
        SyncFundAndFriend(1);
    }
    
    void SyncFundAndFriend(int _DataStart)
    {
        RequestPlayerFriendData(10, _DataStart, _DataStart + 9, RequestSyncPlayerFriendDataSubReaction);
    }
    
    /// <summary>
    /// As with maps, the gathered friends go only to the callback, while the player gets the
    /// attribute and currency fields.
    /// </summary>
    void RequestSyncPlayerFriendDataSubReaction(Packet.ReplyUserFriendData _RespPak)
    {
        waitSyncFriendList.AddRange(_RespPak.user_friend);
    
        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndFriend(_RespPak.header_base.end + 1);
        }
        else if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
        {
            m_Player.m_RemoteAttData = _RespPak.attribute_data;
            m_Player.m_RemoteData.account_gold = _RespPak.attribute_data.account_gold;
            m_Player.m_RemoteData.account_emerald = _RespPak.attribute_data.account_emerald;
            m_Player.m_RemoteData.official_emerald = _RespPak.attribute_data.official_emerald;

            if (RequestSyncPlayerFriendDataReaction != null)
            {
                _RespPak.header_base.status_code = 1;
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_friend.Clear();
                _RespPak.user_friend.AddRange(waitSyncFriendList);
                RequestSyncPlayerFriendDataReaction(_RespPak);
                RequestSyncPlayerFriendDataReaction = null;
            }
            waitSyncFriendList.Clear();
        }
        else
        {
            if (RequestSyncPlayerFriendDataReaction != null)
            {
                _RespPak.header_base.begin = 1;
                _RespPak.header_base.sum = _RespPak.header_base.end;
                _RespPak.user_friend.Clear();
                _RespPak.user_friend.AddRange(waitSyncFriendList);
                RequestSyncPlayerFriendDataReaction(_RespPak);
                RequestSyncPlayerFriendDataReaction = null;
            }
            waitSyncFriendList.Clear();
        }
    }
    
    public void RequestPlayerFriendData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserFriendData> _RequestPlayerFriendDataReaction = null)
    {
        RequestPlayerFriendDataReaction = _RequestPlayerFriendDataReaction;
        RequestData(16, _DataCount, _DataBegin, _DataEnd);
    }
    #endregion

    #region Reply Personal Record
    /// <summary>
    /// Data type 32 in a single request with no paging.
    /// </summary>
    public void RequestPlayerRankData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserRankingData> _RequestPlayerRankDataReaction = null)
    {
        RequestPlayerRankDataReaction = _RequestPlayerRankDataReaction;      
        RequestData(32, _DataCount, _DataBegin, _DataEnd);
    }

    /// <summary>
    /// Data type 256, with its own callback so it does not replace the personal rank callback.
    /// </summary>
    public void RequestBattleScoreWorldRank(int _RankCount, int _RankBegin, int _RankEnd, Action<Packet.ReplyUserRankingData> _RequestRankDataReaction = null)
    {
        RequestRankDataReaction = _RequestRankDataReaction;

        RequestData(256, _RankCount, _RankBegin, _RankEnd);
    }
    #endregion

    #region Reply User Attribute
    /// <summary>
    /// Data type 512, asking for the single record 1..1.
    /// </summary>
    public void RequestPlayerAttributeData(Action<Packet.ReplyUserAttributeUnit> _RequestPlayerAttributeDataReaction = null)
    {
        RequestPlayerAttributeDataReaction = _RequestPlayerAttributeDataReaction;
        RequestData(512, 1, 1, 1);
    }
    #endregion
    
    /// <summary>
    /// Shared sender for packet 1201: ask_type picks the data kind (1, 2, 4, 8, 16, 32, 256 or 512
    /// in the callers above) and header_base carries the count and the first and last index.
    /// </summary>
    public void RequestData(int _DataType, int _DataCount, int _DataBegin, int _DataEnd)
    {
        int _PakType = 1201;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.UserAskGameData _Pak = new Packet.UserAskGameData();
        Packet.HeaderBase _HeaderBase = new Packet.HeaderBase();
        _HeaderBase.sum = _DataCount;
        _HeaderBase.begin = _DataBegin;
        _HeaderBase.end = _DataEnd;
        _Pak.ask_type = _DataType;
        _Pak.header_base = _HeaderBase;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion
    #endregion

    #region Battle Function
    public void RequestGameValue()
    {
        int _PakType = 2011;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.FightingValue _Pak = new Packet.FightingValue();
        _Pak.room_id = m_CurrentGameID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestAttackEnemy(int _AttackPoint)
    {
        int _PakType = 2019;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.Attack _Pak = new Packet.Attack();
        _Pak.room_id = m_CurrentGameID;
        _Pak.attack = _AttackPoint;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void GetAttackEnemyRespAction()
    {
        if(OnRequestAttackSuccess != null)
        {
            OnRequestAttackSuccess(this, EventArgs.Empty);
        }
    }

    public void SendEnemyAttackEvent(int _AttackPoint)
    {
        OnGetEnemyAttackArgs _EventArgs = new OnGetEnemyAttackArgs();
        _EventArgs.m_AttackPoint = _AttackPoint;
        
        if(OnGetEnemyAttack != null)
        {
            OnGetEnemyAttack(this, _EventArgs);
        }
    }

    public void RequestSendPhase(int _PhaseIndex)
    {
        int _PakType = 2023;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.SendStepNumber _Pak = new Packet.SendStepNumber();
        _Pak.room_id = m_CurrentGameID;
        _Pak.user_sid = m_PlayerID;
        _Pak.step_id = _PhaseIndex;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestEndRound()
    {
        int _PakType = 2025;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.RoundEnd _Pak = new Packet.RoundEnd();
        _Pak.room_id = m_CurrentGameID;
        _Pak.user_sid = m_PlayerID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void GetEndRoundAction()
    {
        if(OnGetEnemyEndRound != null)
        {
            OnGetEnemyEndRound(this, EventArgs.Empty);
        }
    }

    public void GetEndRoundRespAction()
    {
        if(OnRequestEndRoundSuccess != null)
        {
            OnRequestEndRoundSuccess(this, EventArgs.Empty);
        }
    }

    public Action<Packet.UseItemRes> RequestUseItemReaction;

    /// <summary>
    /// The item goes in as a UserItem with ComposeKey "-" and status 0, with _Value as item_amount.
    /// </summary>
    public void RequestUseItem(int _ItemID, int _ItemType, int _Value, Action<Packet.UseItemRes> _RequestUseItemReaction = null)
    {
        RequestUseItemReaction = _RequestUseItemReaction;
     
        int _PakType = 2027;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.UseItem _Pak = new Packet.UseItem();
        _Pak.room_id = m_CurrentGameID;
        _Pak.user_sid = m_PlayerID;

        Packet.UserItem _Item = new Packet.UserItem();
        _Item.item_code = _ItemID;
        _Item.item_type = _ItemType;
        _Item.item_amount = _Value;
        _Item.ComposeKey = "-";
        _Item.item_status = 0;

        _Pak.item_data = _Item;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void GetUseItemRequestAction(int _ItemID, int _ItemType, int _EffectValue)
    {
        OnGetEnemyUseItemArgs _EventArgs = new OnGetEnemyUseItemArgs();
        _EventArgs.m_ItemID = _ItemID;
        _EventArgs.m_ItemType = _ItemType;
        _EventArgs.m_EffectValue = _EffectValue;
        
        if(OnGetEnemyUseItem != null)
        {
            OnGetEnemyUseItem(this, _EventArgs);
        }
    }

    public void RequestDice(int _DiceType)
    {
        int _PakType = 2029;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.UseDice _Pak = new Packet.UseDice();
        _Pak.room_id = m_CurrentGameID;

        // The dice sent always has sid 0, type 0 and the six values 1 to 6.
        Packet.dice _Dice = new Packet.dice();
        _Dice.dice_sid = 0;
        _Dice.dice_type = 0;
        _Dice.dice_value.Add(1);
        _Dice.dice_value.Add(2);
        _Dice.dice_value.Add(3);
        _Dice.dice_value.Add(4);
        _Dice.dice_value.Add(5);
        _Dice.dice_value.Add(6);

        _Pak.dice_data = _Dice;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public void RequestUseRatio()
    {
        int _PakType = 2033;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.UseRatio _Pak = new Packet.UseRatio();
        _Pak.room_id = m_CurrentGameID;
        _Pak.user_sid = m_PlayerID;

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());

    }
    #endregion
    
    #region Shop Management
    public Action<Packet.ShoppingMallVersionRes> RequestShopVerReaction;
    
    public void RequestShopVersion(Action<Packet.ShoppingMallVersionRes> _RequestShopVerReaction = null)
    {
        RequestShopVerReaction = _RequestShopVerReaction;
       
        int _PakType = 3011;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.ShoppingMallVersion _Pak = new Packet.ShoppingMallVersion();
        _Pak.product_type = 0;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.ProductListRes> RequestShopDataReaction;

    public void RequestShopData(Action<Packet.ProductListRes> _RequestShopDataReaction = null)
    {
        RequestShopDataReaction = _RequestShopDataReaction;
        
        int _PakType = 3013;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.ProductList _Pak = new Packet.ProductList();
        _Pak.product_type = 0;
        _Pak.user_sid = m_PlayerID;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.ProductPurchaseRes> RequestPurchaseProductReaction;
    
    /// <summary>
    /// Transaction and billing fields are set only when given, so a null argument leaves that field
    /// at its default.
    /// </summary>
    public void RequestPurchaseProduct (int _ProduceSID, string _Transactions = null, string _BillingData = null, Action<Packet.ProductPurchaseRes> _RequestPurchaseProductReaction = null)
    {
        RequestPurchaseProductReaction = _RequestPurchaseProductReaction;

        int _PakType = 3015;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.ProductPurchase _Pak = new Packet.ProductPurchase();
        _Pak.product_sid = _ProduceSID;
        _Pak.account_sid = m_PlayerID;
        if (_Transactions != null) _Pak.transactions = _Transactions;
        if (_BillingData != null) _Pak.billing_data = _BillingData;
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Gacha Management
    public Action<Packet.GashaponMachine, Packet.GashaponResponses> RequestGachaReaction;
    
    public Packet.GashaponMachine WaitGachaData;

    public void RequestGacha(Packet.GashaponMachine _GachaData, int _GachaCount, Action<Packet.GashaponMachine, Packet.GashaponResponses> _RequestGachaReaction)
    {
        RequestGachaReaction = _RequestGachaReaction;
        WaitGachaData = _GachaData;

        int _PakType = 4001;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.GashaponRequest _Pak = new Packet.GashaponRequest();
        _Pak.user_sid = m_PlayerID;
        _Pak.gashapon_status = _GachaData.machine_code;
        Packet.GashaponReq _Cost = new Packet.GashaponReq();
        // The same GashaponReq object is added _GachaCount times, so every draw carries one cost:
        // coin_type is machine_currency × 2 (currency 1 gives 2) and coin_value is the machine's
        // price. A count of 0 sends an empty request list.
        _Cost.coin_type = _GachaData.machine_currency * 2;
        _Cost.coin_value = _GachaData.machine_pay_amount;
        
        for (int i = 0; i < _GachaCount; i++) 
        {
            _Pak.gashapon_request.Add(_Cost);
        }
        
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));

        SendPacket(_SendList.ToArray());
    }

    public Action<Packet.GashaponMachineListRes> RequestGachaListReaction;
    
    public void RequestGachaList(Action<Packet.GashaponMachineListRes> _RequestGachaListReaction = null)
    {
        RequestGachaListReaction =  _RequestGachaListReaction;

        int _PakType = 4003;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.GashaponMachineListReq _Pak = new Packet.GashaponMachineListReq();
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Farm Management
    public Action<Packet.FarmingHarvestResponses> RequestHarvestFarmReaction;
    /// <summary>
    /// Copies each harvest request into the packet and logs the count after sending.
    /// </summary>
    public void RequestHarvestFarm(List<Packet.FarmingReq> _RequestList, Action<Packet.FarmingHarvestResponses> _RequestHarvestFarmReaction)
    {
        RequestHarvestFarmReaction = _RequestHarvestFarmReaction;

        int _PakType = 4101;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.FarmingHarvestRequest _Pak = new Packet.FarmingHarvestRequest();
        _Pak.user_sid = m_PlayerID;

        foreach (var _Request in _RequestList)
        {
            _Pak.farming_request.Add(_Request);
        }

        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());

        Debug.Log("<color=cyan>[SocketNetManager]</color>Send Packet " + _PakType + " Request Harvest Farm. Req Count: " + _Pak.farming_request.Count);
    }
    #endregion
    #region ServerAndIDChange
    /// <summary>
    /// Saves local data before the selection changes and loads after it, so the save runs under the
    /// old selection and the load under the new one; ChangeID follows the same order.
    /// </summary>
    public void ChangeServer(ServerEnum _TgtServer)
    {
        m_Player.SavePlayerLocalSaveData();
        MonoSingleton<DataCenter>.Instance.SaveDataToMobile();
        m_CurrentSelectServer = _TgtServer;
        m_Player.LoadPlayerLocalSaveData();
        MonoSingleton<DataCenter>.Instance.LoadDataFromMobile();
    }
    public void ChangeID(int _ID)
    {
        m_Player.SavePlayerLocalSaveData();
        MonoSingleton<DataCenter>.Instance.SaveDataToMobile();
        m_CurrentSelectID = _ID;
        m_Player.LoadPlayerLocalSaveData();
        MonoSingleton<DataCenter>.Instance.LoadDataFromMobile();
    }
    #endregion

    #region Prop Function

    #region For In Battle
    #endregion 

    #region For Lobby
    public Action<Packet.UsePropsResponses> RequestUsePropReaction;

    public void RequestUseProp(int _Scene, int _Target, List<Packet.UseItemUnit> _UseItemUnitList, Action<Packet.UsePropsResponses> _RequestUsePropReaction)
    {
    }
    #endregion

    #endregion

    #region Receive Function

    public void SeneGetRatioEvent(int _UserID, int _RatioValue)
    {
        OnGetRatioResponseArgs _EventArgs = new OnGetRatioResponseArgs();
        _EventArgs.UserID = _UserID;
        _EventArgs.RatioNum = _RatioValue;
        Debug.Log("<color=cyan>[SocketNetManager]</color>Get Ratio PlayerID: "+ _EventArgs.UserID  + " RatioValue: "+ _EventArgs.RatioNum);
        if(OnGetRatioResponse != null)
        {
            OnGetRatioResponse(this, _EventArgs);
        }
    }

    public void GetSendPhaseSuccessAction()
    {
        if(OnRequestSendPhaseSuccess != null)
        {
            OnRequestSendPhaseSuccess(this, EventArgs.Empty);
        }
    }

    public void SendGetGameValueEvent(int _PlayerHealthPoint, int _PlayerActionPoint, int _EnemyHealthPoint, int _EnemyActionPoint, int[] _OrbStates)
    {
        OnGetGameValueArgs _EventArgs = new OnGetGameValueArgs();
        _EventArgs.m_PlayerHealthPoint = _PlayerHealthPoint;
        _EventArgs.m_PlayerActionPoint = _PlayerActionPoint;
        _EventArgs.m_EnemyHealthPoint = _EnemyHealthPoint;
        _EventArgs.m_EnemyActionPoint = _EnemyActionPoint;
        _EventArgs.m_OrbState = _OrbStates;
        Debug.Log(_EventArgs.m_PlayerHealthPoint + " "
        + _EventArgs.m_PlayerActionPoint+ " "
        + _EventArgs.m_EnemyHealthPoint+ " "
        + _EventArgs.m_EnemyActionPoint+ " "
        + _EventArgs.m_OrbState);

        if(OnGetGameValue != null)
        {
            OnGetGameValue(this, _EventArgs); 
        }
    }

    public void SendOnGetDiceEvent(int _DiceType, int _DiceValue)
    {
        OnGetDiceArgs _EventArgs = new OnGetDiceArgs();
        _EventArgs.m_DiceNum = _DiceValue;
        _EventArgs.m_DiceType = _DiceType;
        
        if(OnGetDice != null)
        {
            OnGetDice(this, _EventArgs);
        }
    }

    public void GetUseItemResponseAction()
    {
        if(OnRequestUseItemSuccess != null)
        {
            OnRequestUseItemSuccess(this, EventArgs.Empty);
        }
    }
    #endregion

    #region Mailbox Function

    #region Request Mail List
    public Action<Packet.MessageListRes> RequestMailListReaction;

    public void RequestMailList(Action<Packet.MessageListRes> _RequestMailListReaction = null)
    {
        RequestMailListReaction = _RequestMailListReaction;
        
        int _PakType = 3001;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.MessageList _Pak = new Packet.MessageList();
        _Pak.message_type = 0; //0:all
        _Pak.user_access_id = m_PlayerID.ToString();
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);

        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Request Send Mail
    public Action<Packet.MessageSendRes> RequestSendMailReaction;

    public void RequestSendMail(string _ReciverSNSID, int _ItemType, long _ItemID = 0, int _ItemAmount = 0, string _Content = "Mail", Action<Packet.MessageSendRes> _RequestSendMailReaction = null)
    {
        RequestSendMailReaction = _RequestSendMailReaction;
        
        int _PakType = 3003;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);
        
        Packet.MessageSend _Pak = new Packet.MessageSend();
        Packet.message _Message = new Packet.message();
        _Message.message_sid = 0;
        _Message.message_type = 0; //0:物品
        _Message.sender_access_id = m_Player.m_RemoteData.account_nickname;
        _Message.reciver_access_id = _ReciverSNSID;
        _Message.content = _Content;
        _Message.item_type = _ItemType;
        _Message.item_sid = _ItemID;
        _Message.item_amount = 1; //一定要1
        _Message.status = 0;
        // create_date is local time as a Windows file time, in 100-nanosecond ticks since 1601.
        _Message.create_date = System.DateTime.Now.ToFileTime();
        _Pak.message.Add(_Message);
        
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        
        Debug.Log("<color=cyan>[SocketNetManager]</color>Send Packet " + _PakType + " Send Mail. Sender SNSID: " + _Pak.message[0].sender_access_id + ", Reciver SNSID: " + _Pak.message[0].reciver_access_id +
                  ", Mail Type: " + _Pak.message[0].message_type + ", Item Type: " + _Pak.message[0].item_type + ", Item ID: " + _Pak.message[0].item_sid + ", " + _Message.content);
        SendPacket(_SendList.ToArray());
    }

    /// <summary>
    /// Sends the caller's messages unchanged, all in one packet.
    /// </summary>
    public void RequestSendMail(List<Packet.message> _MessageList, Action<Packet.MessageSendRes> _RequestSendMailReaction = null)
    {
        RequestSendMailReaction = _RequestSendMailReaction;

        int _PakType = 3003;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.MessageSend _Pak = new Packet.MessageSend();
        _Pak.message.AddRange(_MessageList);
        
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #region Request Handle Mail
    public Action<Packet.MessageActionRes> RequestHandleMailReaction;

    public void RequestHandleMail(long[] _MailIDAry, int _Action, Action<Packet.MessageActionRes> _RequestHandleMailReaction)
    {
        RequestHandleMailReaction = _RequestHandleMailReaction;

        int _PakType = 3005;
        byte[] _PakTypeBuf = System.BitConverter.GetBytes(_PakType);
        Array.Reverse(_PakTypeBuf);

        Packet.MessageAction _Pak = new Packet.MessageAction();
        // The one message_action applies to every listed message id.
        _Pak.message_action = _Action;

        foreach (var _MailID in _MailIDAry)
        {
            _Pak.message_sid.Add(_MailID);
        }
        byte[] _PakBytes = ProtoLoader.serializeProtoObject(_Pak);
        
        List<byte> _SendList = new List<byte>();
        _SendList.AddRange(new List<byte>(_PakTypeBuf));
        _SendList.AddRange(new List<byte>(_PakBytes));
        SendPacket(_SendList.ToArray());
    }
    #endregion

    #endregion

    #region Logger
	/// <summary>
	/// Lines queued here are printed by Update, one per frame.
	/// </summary>
	public void AddMuThreadDebugQueue(string _Log)
	{
        m_MultiThreadDebugQueue.Enqueue(_Log);
	}
    #endregion

    #region Enemy
    /// <summary>
    /// A "-" id, which the request methods send for unbound accounts, selects the local icon of
    /// m_EnemyTeam's captain; any other id asks FacebookAgent for a profile image. Both paths
    /// finish with a match room refresh.
    /// </summary>
    public void SetEnemySNSID(string ID)
    {
        m_EnemySNSID = ID;

        if (m_EnemySNSID == "-")
        {
            // The asset path is "UI/Character/Icon/Hero/Icon_" plus IDConverter.GetStringID of the
            // captain, so m_EnemyTeam must be set before this runs.
            ResourceManager.Instance.LoadAssetAsyc("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(m_EnemyTeam.captain), RefreshEnemyImageFinAction);
        }
        else
        {
            m_FacebookAgent.RequestFBUserImage(m_EnemySNSID, GetEnemyImageAction);
        }

    }

    void GetEnemyImageAction(Sprite _EnemyImage)
    {
        m_EnemyImage = _EnemyImage;

        m_UIManager.m_UILobby.m_UIMatchRoom.RefreshEnemyInfo();
    }

    /// <summary>
    /// The loaded asset is cast to a GameObject with an Image, and its sprite becomes the
    /// opponent's picture.
    /// </summary>
    void RefreshEnemyImageFinAction(UnityEngine.Object _Obj)
    {
        Image _EnemyImage = ((GameObject)_Obj).GetComponent<Image>();
        m_EnemyImage = _EnemyImage.sprite;

        m_UIManager.m_UILobby.m_UIMatchRoom.RefreshEnemyInfo();
    }

    /// <summary>
    /// Resets every opponent field to its empty value and IsQuickBattle to false; RequestLeaveGame
    /// calls this right after sending.
    /// </summary>
    public void ClearEnemyInfomation()
    {
        m_EnemyIsAI = false;
        m_EnemyRank = 0;
        m_EnemyName = null;
        m_EnemySNSID = null;
        m_EnemyCountry = null;
        m_EnemyImage = null;
        m_EnemyTeam = null;
        IsQuickBattle = false;
        m_EnemyTeam = null;
    }
    #endregion
    #endregion
}
