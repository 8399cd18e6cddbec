using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DataCenter : MonoSingleton<DataCenter>
{
    public int m_LocalShopVersion = -1;
    public int m_ServerShopVersion = -1;
    public List<ProductData> m_ProductList = new List<ProductData>();
    public List<FriendData> m_FriendDataList = new List<FriendData>();
    public List<Packet.room> m_GameInfoDataList = new List<Packet.room>();
    public List<Packet.GashaponMachine> m_GachaDataList = new List<Packet.GashaponMachine>();
    public List<Packet.TariffUnit> m_RankDataList = new List<Packet.TariffUnit>();
    public List<Packet.mission> m_MissionList = new List<Packet.mission>();
    public Packet.TakeFriendClaimRewardResponses TakeFriendClaimRewardResponsesCache;
    public List<Packet.GashaponRes> lastGachaResultList;
    public List<Packet.UserReward> m_BonusStageRewardList = new List<Packet.UserReward>();
    
    public SingleStageData m_SingleStageData = new SingleStageData();
    public int m_CheckPurchaseCount = 0;
    private bool m_isInSendPurchaseProduct = false;
    public event Action<List<Packet.mission>> refreshMissionListEvent;

    [Serializable]
    public class RankingData
    {
        public string Name;
        public int Score;
        public int Rank;
        public string SNSID;
        public string Country;
        public int place;
    }
    
    [Serializable]
    public class MailData
    {
        public long m_MailID;
        public int m_MailType;
        public string m_SenderSNSID;
        public string m_ReciverSNSID;
        public string m_Content;
        public int m_AttachmentType;
        public int m_AttachmentID;
        public int m_AttachmentAmount;
        public int m_MailStatus;
        public DateTime m_SendTime;
    }

    [Serializable]
    public class FriendData
    {
        public string m_SNSID;
        public string m_Name;
        public Packet.UserFriend m_BindOZServerData;
        public Dictionary<string, int> m_ArrivalStageDic = new Dictionary<string, int>();
        public Dictionary<string, int> m_StageScoreDic = new Dictionary<string, int>();

        public bool IsSendAvable()
        {
            if (m_BindOZServerData.gift_date < 1)
                m_BindOZServerData.gift_date = System.Convert.ToInt64(new DateTime(DateTime.Now.AddDays(-10).Ticks).ToString("yyyyMMddHHmmss"));
            DateTime TargetDate = DateTime.MaxValue;
            if (DateTime.TryParseExact(m_BindOZServerData.gift_date.ToString(), "yyyyMMddHHmmss", null, DateTimeStyles.None, out TargetDate) == true)
            { }
            else
            {
                TargetDate = DateTime.MaxValue;
            }

            TargetDate = DateTime.SpecifyKind(TargetDate, DateTimeKind.Utc);
            DateTime utcNow = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
            utcNow = utcNow.AddHours(-8);
            if ((utcNow.Date - TargetDate.Date).TotalDays > 0)
            {
                return true;
            }
            return false;
        }
    }

    [Serializable]
    public class InvitableFriendData
    {
        public string m_InviteToken;
        public string m_Name;
        public string m_ImageURL;
    }

    [Serializable]
    public class ProductData
    {
        public Packet.product m_MainProduct;
        public List<Packet.product> m_BelongProduct = new List<Packet.product>();

        public DateTime StartDate
        {
            get
            {
                DateTime TargetDate = new DateTime(1970, 1, 1);
                long tmp = m_MainProduct.start_date * 10000L + TargetDate.Ticks;
                TargetDate = new DateTime(tmp);
                TargetDate = TargetDate.AddHours(-8);
                return TargetDate;
            }
        }

        public DateTime EndDate
        {
            get
            {
                DateTime TargetDate = new DateTime(1970, 1, 1);
                long tmp = m_MainProduct.end_date * 10000L + TargetDate.Ticks;
                TargetDate = new DateTime(tmp);
                TargetDate = TargetDate.AddHours(-8);
                return TargetDate;
            }
        }
    }

    [Serializable]
    public class FarmTreeData
    {
        private List<UICoinTree.TreeID> _unlockedTreeID = new List<UICoinTree.TreeID>();
        private Dictionary<UICoinTree.TreeID, TreeData> _treeDataDict = new Dictionary<UICoinTree.TreeID, TreeData>();

        // 進入主程式 或是 解鎖新樹時 使用
        public void UpdateTree(Packet.FarmingFieldUnlockResponses res)
        {
            if (res.status_code != 1)
                return;

            UICoinTree.TreeID unlockedTree = (UICoinTree.TreeID)res.tree_number;

            // 已解鎖的樹ID
            UnlockTree(unlockedTree);

            DateTime TargetDate = DateTime.MaxValue;
            if (DateTime.TryParseExact(res.target_date.ToString(), "yyyyMMddHHmmss", null, DateTimeStyles.None, out TargetDate) == true)
            {
                UpdateTreeData(unlockedTree, TargetDate.AddHours(-8), UICoinTree.TreeType.none);
            }
            else
            {
                UpdateTreeData(unlockedTree, DateTime.MaxValue, UICoinTree.TreeType.none);
            }
        }

        // 更新遊戲中的樹木 及 型態
        public void UpdateAllTree()
        {
            Packet.UserFarming FarmInfo = Player.Instance.m_RemoteData.farming_data;

            unlockedTreeID.Clear();
            _treeDataDict.Clear();

            foreach (UICoinTree.TreeID TreeID in Enum.GetValues(typeof(UICoinTree.TreeID)))
            {
                DateTime TargetDate = DateTime.MaxValue;
                long TargetTS = long.MaxValue;
                UICoinTree.TreeType Type = UICoinTree.TreeType.none;

                switch (TreeID)
                {
                    case UICoinTree.TreeID.one:
                        TargetTS = FarmInfo.one_end_date;
                        TargetDate = new DateTime(TargetTS);
                        Type = (UICoinTree.TreeType)FarmInfo.one_fruit_status;
                        if (FarmInfo.field_status >= (int)Type && Type != UICoinTree.TreeType.none)
                        {
                            UnlockTree(TreeID);
                        }   
                        break;
                    case UICoinTree.TreeID.two:
                        TargetTS = FarmInfo.two_end_date;
                        TargetDate = new DateTime(TargetTS);
                        Type = (UICoinTree.TreeType)FarmInfo.two_fruit_status;
                        if (FarmInfo.field_status >= (int)Type && Type != UICoinTree.TreeType.none)
                        {
                            UnlockTree(TreeID);
                        }
                        break;
                    case UICoinTree.TreeID.three:
                        TargetTS = FarmInfo.three_end_date;
                        Type = (UICoinTree.TreeType)FarmInfo.three_fruit_status;
                        if (FarmInfo.field_status >= (int)Type && Type != UICoinTree.TreeType.none)
                        {
                            UnlockTree(TreeID);
                        }
                        break;
                }

                if (DateTime.TryParseExact(TargetTS.ToString(), "yyyyMMddHHmmss", null, DateTimeStyles.None, out TargetDate) == true)
                {
                    UpdateTreeData(TreeID, TargetDate.AddHours(-8), Type);
                }
                else
                {
                    UpdateTreeData(TreeID, DateTime.MaxValue, Type);
                }
            }
        }

        public List<UICoinTree.TreeID> unlockedTreeID
        {
            get { return _unlockedTreeID; }
        }

        public bool PetIsWorking(string petID)
        {
            foreach(var pair in _treeDataDict)
            {
                if (pair.Value.petID == petID)
                    return true;
            }

            return false;
        }

        public TreeData this[UICoinTree.TreeID idx]
        {
            get
            {
                if (!_treeDataDict.ContainsKey(idx))
                    return null;

                return _treeDataDict[idx];
            }
        }

        public void UpdateTreeData(UICoinTree.TreeID idx, DateTime targetDate, UICoinTree.TreeType treeType = UICoinTree.TreeType.none)
        {
            if (!unlockedTreeID.Contains(idx))
                return;

            TreeData data = null;
            _treeDataDict.TryGetValue(idx, out data);
            if (data == null)
            {
                data = new TreeData();
                _treeDataDict.Add(idx, data);
            }
            data.plantDate = DateTime.UtcNow;
            data.targetDate = targetDate;
            if (treeType != UICoinTree.TreeType.none)
            {
                data.treeType = treeType;
            }
        }

        public void UnlockTree(UICoinTree.TreeID idx)
        {
            if (unlockedTreeID.Contains(idx))
                return;

            unlockedTreeID.Add(idx);
        }

        public void RemoveSaveData(UICoinTree.TreeID idx)
        {
            if(_treeDataDict.ContainsKey(idx))
            {
                _treeDataDict.Remove(idx);
            }
        }
        
        [Serializable]
        public class TreeData
        {
            public string petID;
            public string seedID;

            // 種植的時間點
            public DateTime plantDate = DateTime.MaxValue;

            // 領獎的時間點
            public DateTime targetDate = DateTime.MaxValue;

            // 果樹型態
            public UICoinTree.TreeType treeType;
            public float timeRatio
            {
                get
                {
                    return (float)(1 - (((targetDate - DateTime.UtcNow).TotalSeconds) / (targetDate - plantDate).TotalSeconds));
                }
            }
            public float timeSpan
            {
                get
                {
                    return (float)((targetDate - DateTime.UtcNow).TotalSeconds);
                }
            }
        }
    }

    [Serializable]
    public class SingleStageData
    {
        public DateTime OpenTime = DateTime.MinValue;
        public DateTime FinishTime = DateTime.MinValue;
        public string WorldID = string.Empty;
    }

    [Serializable]
    public class CashTransactionData
    {
        public Packet.product Product;
        public string Signature;
        public string OriginalJson;
        public float Price;
        public string Currency = string.Empty;
    }

    [Serializable]
    public class Data
    {
        public int m_WateringCount = 0;
        public DateTime m_NextRankingUpdateTime = getNextWeekDay(DateTime.Now, DayOfWeek.Monday);
        public RankingData m_PlayerRank = new RankingData();
        public List<int> rangedWorldCycleRankUIIndexPlaceMapping = new List<int>();
        public Dictionary<long, RankingData> m_rangedWorldIntegralRankingList = new Dictionary<long, RankingData>();
        public List<int> mineWorldCycleRankUIIndexPlaceMapping = new List<int>();
        public Dictionary<long, RankingData> m_mineWorldIntegralRanking = new Dictionary<long, RankingData>();
        public int mineIndexOfWorldIntegral = -1;
        public List<int> rangedWorldIntegralRankUIIndexPlaceMapping = new List<int>();
        public Dictionary<long, RankingData> m_rangedWorldCycleRankingList = new Dictionary<long, RankingData>();
        public List<int> mineWorldIntegralRankUIIndexPlaceMapping = new List<int>();
        public Dictionary<long, RankingData> m_mineWorldCycleRanking = new Dictionary<long, RankingData>();
        public int mineIndexOfWorldCycle = -1;

        public List<int> rangedFriendRankUIIndexPlaceMapping = new List<int>();
        public Dictionary<long, RankingData> m_rangedFriendRankingList = new Dictionary<long, RankingData>();
        public List<int> mineFriendRankUIIndexPlaceMapping = new List<int>();
        public Dictionary<long, RankingData> m_mineFriendRanking = new Dictionary<long, RankingData>();
        public int mineIndexOfFriend = -1;
        public List<Packet.LeaderboardPrize> leaderboardPrizes = new List<Packet.LeaderboardPrize>();
        public List<Packet.message> m_MailDataList = new List<Packet.message>();
        public FarmTreeData m_FarmData = new FarmTreeData();
        public CashTransactionData m_TransactionData = new CashTransactionData();

        public List<int> newCharacterIDList = new List<int>();

    }
    private static DateTime getNextWeekDay(DateTime from, DayOfWeek dayOfWeek)
    {
        int start = (int)from.DayOfWeek;
        int target = (int)dayOfWeek;
        if (target <= start)
            target += 7;
        from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
        return from.AddDays(target - start);
    }

    private string fileName
    {
        get
        {
            return Application.persistentDataPath + "/DataCenter" + (int)SocketNetManager.Instance.m_CurrentSelectServer
                + SocketNetManager.Instance.m_CurrentSelectID + ".data";
        }
    }
    private Data m_DataCache = new Data();

    public Data m_Data
    {
        get
        {
            return m_DataCache;
        }
    }

    void Awake()
    {

    }

    void Start()
    {
    }

    void OnEnable()
    {
        if (GameInitializer.Instance != null)
        {
            GameInitializer.Instance.eventLogin -= Initial;
            GameInitializer.Instance.eventLogin += Initial;
        }

        Packet.MissionListRes.resultEvent += RefreshMissionData;
        Packet.FarmingFieldUnlockResponses.resultEvent += m_Data.m_FarmData.UpdateTree;
    }

    void OnDisable()
    {
        Packet.MissionListRes.resultEvent -= RefreshMissionData;
        Packet.FarmingFieldUnlockResponses.resultEvent -= m_Data.m_FarmData.UpdateTree;
    }

    void OnApplicationPause()
    {
        SaveDataToMobile();
    }

    public void Initial()
    {
        if (m_Data != null)
        {
        }

        LoadDataFromMobile();

        m_Data.m_FarmData.UpdateAllTree();
        
    }

    private void RefreshMissionData(Packet.MissionListRes res)
    {
        if (res == null || res.status_code!=1)
            return;

        m_MissionList = res.mission;
        if (refreshMissionListEvent != null)
            refreshMissionListEvent(m_MissionList);
    }

    public void LoadDataFromMobile()
    {
        // The unlock reply updates the farm data in use, not the data that this load replaces.
        Packet.FarmingFieldUnlockResponses.resultEvent -= m_Data.m_FarmData.UpdateTree;
        if (File.Exists(fileName))
        {
            BinaryFormatter bf = new BinaryFormatter();

            Stream stream = File.OpenRead(fileName);
            m_DataCache = (Data)bf.Deserialize(stream);
            stream.Close();
            // A saved ranking reset already past moves on to the next Monday, as a new save's does.
            if (m_DataCache.m_NextRankingUpdateTime < DateTime.Now)
                m_DataCache.m_NextRankingUpdateTime = getNextWeekDay(DateTime.Now, DayOfWeek.Monday);
        }
        else
        {
            m_DataCache = new Data();
        }
        Packet.FarmingFieldUnlockResponses.resultEvent += m_Data.m_FarmData.UpdateTree;
    }

    public void SavePurchasedEmeraldResult(Packet.product _Product, string _Signature, string _Json, string _Currency, float _Price)
    {
        m_Data.m_TransactionData.Product = _Product;
        m_Data.m_TransactionData.Signature = _Signature;
        m_Data.m_TransactionData.OriginalJson = _Json;
        m_Data.m_TransactionData.Currency = _Currency;
        m_Data.m_TransactionData.Price = _Price;
        SaveDataToMobile();
    }

    public bool IsBuyFlowOK()
    {
        if (m_Data.m_TransactionData.Product != null)
        {
            //強制先校驗是否有成功進行過購買流程
            SocketNetManager.Instance.RequestPurchaseProduct(
                    m_Data.m_TransactionData.Product.product_sid,
                    m_Data.m_TransactionData.Signature,
                    m_Data.m_TransactionData.OriginalJson,
                    CheckPurchaseProductReaction);
            return false;
        }
        else
        {
            return true;
        }
    }

    public void CheckPurchaseProductReaction(Packet.ProductPurchaseRes purchase)
    {
        if (purchase.status_code == 1)
        {
            SyncPlayerData(0);
        }
        ClearBuyResult();
    }

    public void SendPurchaseProductResult()
    {
        m_isInSendPurchaseProduct = true;
        if (IsInvoking("PurchaseProductTimeoutAction"))
            CancelInvoke("PurchaseProductTimeoutAction");
        Invoke("PurchaseProductTimeoutAction", DataTable.Instance.GetOZGameSetting().timeoutSetting);
        if (m_Data.m_TransactionData.Product != null)
        {
            SocketNetManager.Instance.RequestPurchaseProduct(m_Data.m_TransactionData.Product.product_sid,
                m_Data.m_TransactionData.Signature,
                m_Data.m_TransactionData.OriginalJson,
                RequestPurchaseProductReaction);
        }
    }

    void PurchaseProductTimeoutAction()
    {
        m_CheckPurchaseCount++;
        if (m_CheckPurchaseCount >= 4)
        {

            UIManager.Instance.m_UILoading.HideSmallLoading();
            UIManager.Instance.m_UILoading.CloseCoverMask();
            UIManager.Instance.m_UILoading.ShowCheckMsg(
                        LanguageParser.GetText("PurchaseFail"),
                        false,
                        null,
                        null,
                        PurchaseFinish,
                        null,
                        true,
                        "Yes",
                        "No");
            m_CheckPurchaseCount = 0;
            m_isInSendPurchaseProduct = false;
            ClearBuyResult();
        }
        else
        {
            Invoke("SendPurchaseProductResult", 1.0f);
        }
    }

    public void RequestPurchaseProductReaction(Packet.ProductPurchaseRes purchase)
    {
        if (IsInvoking("PurchaseProductTimeoutAction"))
            CancelInvoke("PurchaseProductTimeoutAction");

        UIManager.Instance.m_UILoading.HideSmallLoading();
        UIManager.Instance.m_UILoading.CloseCoverMask();
        m_CheckPurchaseCount = 0;
        m_isInSendPurchaseProduct = false;

        if (purchase.status_code == 1)
        {
            string str = LanguageParser.GetText("PurchaseSuccess") + m_Data.m_TransactionData.Product.item_amount.ToString();
            UIManager.Instance.m_UILoading.ShowCheckMsg(
                        str,
                        false,
                        null,
                        null,
                        PurchaseFinish,
                        null,
                        true,
                        "Yes",
                        "No");
            SyncPlayerData(0);
        }
        else if (purchase.status_code == -45)
        {
            UIManager.Instance.m_UILoading.ShowCheckMsg(
                        LanguageParser.GetText("PurchaseFail"),
                        false,
                        null,
                        null,
                        PurchaseFinish,
                        null,
                        true,
                        "Yes",
                        "No");
        }

        ClearBuyResult();
    }

    void PurchaseFinish()
    {
        UIManager.Instance.m_UILoading.HideCheckMsg();
    }

    public bool m_isSyncComplete = true;
    public void SyncPlayerData(int _Start)
    {
        m_isSyncComplete = false;
        SocketNetManager.Instance.RequestPlayerPropData(
                                                            100,
                                                            _Start,
                                                            (_Start + 100 - 1),
                                                            SyncPlayerDataReaction
                                                             );
    }
    
    private void SyncPlayerDataReaction(Packet.ReplyUserItemData _RespData)
    {
        foreach (Packet.UserItem _ItemData in _RespData.user_item)
        {
            Player.Instance.m_RemoteData.user_item.RemoveAll((Packet.UserItem x) => { return x.item_code == _ItemData.item_code; });
            Player.Instance.m_RemoteData.user_item.Add(_ItemData);
        }

        if (_RespData.header_base.status_code == 2)        // 還有物品資料沒有抓完
        {
            SyncPlayerData(_RespData.header_base.end + 1);
        }
        else if (_RespData.header_base.status_code == 4
                    || _RespData.header_base.status_code == 1)
        {
            Player.Instance.m_RemoteData.account_gold = _RespData.attribute_data.account_gold;
            Player.Instance.m_RemoteData.account_emerald = _RespData.attribute_data.account_emerald;
            Player.Instance.m_RemoteData.official_emerald = _RespData.attribute_data.official_emerald;

            if (UIManager.Instance.m_UILobby)
            {
                UIManager.Instance.m_UILobby.m_UIShopPanel.m_GoldTextComponent.text = Player.Instance.m_RemoteData.account_gold.ToString();
                UIManager.Instance.m_UILobby.m_UIShopPanel.m_EmeraldTextComponent.text = (Player.Instance.m_RemoteData.account_emerald+Player.Instance.m_RemoteData.official_emerald).ToString();
            }
            m_isSyncComplete = true;
        }
    }


    public void SyncPlayerMapData(int _Start)
    {
        SocketNetManager.Instance.RequestPlayerMapData(
                                                            100,
                                                            _Start,
                                                            (_Start + 100 - 1),
                                                            SyncPlayerMapDataReaction
                                                             );
    }

    private void SyncPlayerMapDataReaction(Packet.ReplyUserMapStageData _RespData)
    {
        foreach (Packet.MapStage _MapData in _RespData.map_stage)
        {
            Player.Instance.m_RemoteData.map_stage.RemoveAll((Packet.MapStage x) => { return x.map_id == _MapData.map_id; });
            Player.Instance.m_RemoteData.map_stage.Add(_MapData);
        }

        if (_RespData.header_base.status_code == 2)        // 還有地圖資料沒有抓完
        {
            SyncPlayerMapData(_RespData.header_base.end + 1);
        }
        else if (_RespData.header_base.status_code == 4
                    || _RespData.header_base.status_code == 1)
        {
            Player.Instance.m_RemoteData.account_gold = _RespData.attribute_data.account_gold;
            Player.Instance.m_RemoteData.account_emerald = _RespData.attribute_data.account_emerald;
            Player.Instance.m_RemoteData.official_emerald = _RespData.attribute_data.official_emerald;

            if (UIManager.Instance.m_UILobby)
            {
                UIManager.Instance.m_UILobby.m_UIShopPanel.m_GoldTextComponent.text = Player.Instance.m_RemoteData.account_gold.ToString();
                UIManager.Instance.m_UILobby.m_UIShopPanel.m_EmeraldTextComponent.text = (Player.Instance.m_RemoteData.account_emerald + Player.Instance.m_RemoteData.official_emerald).ToString();
            }
        }
    }

    void getDataAction()
    {
    }

    public void ClearBuyResult()
    {
        m_Data.m_TransactionData.Product = null;
        m_Data.m_TransactionData.Signature = string.Empty;
        m_Data.m_TransactionData.OriginalJson = string.Empty;
        m_Data.m_TransactionData.Currency = string.Empty;
        m_Data.m_TransactionData.Price = 0;
        SaveDataToMobile();
    }

    public void SaveDataToMobile()
    {
        BinaryFormatter bf = new BinaryFormatter();

        Stream stream = File.Create(fileName);
        bf.Serialize(stream, m_Data);
        stream.Close();
    }
    
    public CharacterParameter GetCharacterParam(string _CharacterID)
    {
        CharacterParameter characterParameter = null;
        try
        {
            return DataTable.Instance.m_CharacterParamDic[_CharacterID];
        }
        catch (Exception e)
        { }
        return characterParameter;
    }

    public CharacterParameter GetCharacterParam(int _CharacterNumID)
    {
        string characterID = IDConverter.GetStringID(_CharacterNumID);
        if(DataTable.Instance.m_CharacterParamDic.ContainsKey(characterID))
        {
            return DataTable.Instance.m_CharacterParamDic[characterID];
        }
        return null;
    }
}
