/*
 * Ranking record for one account. It holds the identifiers access_sid and sns_access_id, a country
 * and an account_nickname, then integer counters for ranks, bonus, experience, tickets, timers,
 * score and bonus stage clears. All thirteen members are required, so every one is written each
 * time. The four string members start null. It appears nested as standing_data in
 * QuickBattleStart.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankData")]
  public class RankData : global::ProtoBuf.IExtensible
  {
    public RankData() {}
    
    /// <summary>
    /// access_sid is tag 1 and encodes as a varint. Its key takes one byte, like every tag from 1
    /// to 15.
    /// </summary>
    private int _access_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"access_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int access_sid
    {
      get { return _access_sid; }
      set { _access_sid = value; }
    }
    private string _country;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string country
    {
      get { return _country; }
      set { _country = value; }
    }
    private string _sns_access_id;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"sns_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_access_id
    {
      get { return _sns_access_id; }
      set { _sns_access_id = value; }
    }
    private string _account_nickname;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"account_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string account_nickname
    {
      get { return _account_nickname; }
      set { _account_nickname = value; }
    }
    /// <summary>
    /// reward_rank and battle_rank are separate ints under tags 5 and 6. Nothing here relates one
    /// to the other.
    /// </summary>
    private int _reward_rank;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"reward_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int reward_rank
    {
      get { return _reward_rank; }
      set { _reward_rank = value; }
    }
    private int _battle_rank;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"battle_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_rank
    {
      get { return _battle_rank; }
      set { _battle_rank = value; }
    }
    private int _bonus_count;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"bonus_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bonus_count
    {
      get { return _bonus_count; }
      set { _bonus_count = value; }
    }
    private int _battle_experience;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"battle_experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_experience
    {
      get { return _battle_experience; }
      set { _battle_experience = value; }
    }
    private int _battle_tickets;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"battle_tickets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_tickets
    {
      get { return _battle_tickets; }
      set { _battle_tickets = value; }
    }
    /// <summary>
    /// total_timers and win_timers are independent ints under tags 10 and 11. This class does not
    /// keep win_timers at or below total_timers, so a reader cannot rely on that ordering.
    /// </summary>
    private int _total_timers;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"total_timers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int total_timers
    {
      get { return _total_timers; }
      set { _total_timers = value; }
    }
    private int _win_timers;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"win_timers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int win_timers
    {
      get { return _win_timers; }
      set { _win_timers = value; }
    }
    /// <summary>
    /// total_score is the only 64-bit member. As a TwosComplement varint it takes up to ten bytes;
    /// for example, 1000000 needs 20 bits and so takes three bytes at seven bits per byte.
    /// </summary>
    private long _total_score;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"total_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long total_score
    {
      get { return _total_score; }
      set { _total_score = value; }
    }
    /// <summary>
    /// bonus_stage_clear_count sits at tag 13, still within the one-byte key range of 1 to 15. A
    /// member added at tag 16 or above would need a two-byte key.
    /// </summary>
    private int _bonus_stage_clear_count;
    [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"bonus_stage_clear_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bonus_stage_clear_count
    {
      get { return _bonus_stage_clear_count; }
      set { _bonus_stage_clear_count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
