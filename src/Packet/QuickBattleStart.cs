/*
 * Message with nine required members: status code, room_id, bead_num, player_name, sns_id,
 * country, and three nested messages of types team, AttributeUnit and RankData. It reuses field
 * names from QuickBattle and QuickBattleRes but has its own tag numbers. For example, team_data is
 * tag 8 in QuickBattle and tag 7 here, so the two classes cannot read each other's bytes.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QuickBattleStart")]
  public class QuickBattleStart : global::ProtoBuf.IExtensible
  {
    public QuickBattleStart() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _room_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    /// <summary>
    /// bead_num is an ordinary required int under tag 3. Its range is not checked here.
    /// </summary>
    private int _bead_num;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bead_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bead_num
    {
      get { return _bead_num; }
      set { _bead_num = value; }
    }
    /// <summary>
    /// The three string members start null. Country is a free-form string, with no format enforced
    /// by this class.
    /// </summary>
    private string _player_name;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"player_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string player_name
    {
      get { return _player_name; }
      set { _player_name = value; }
    }
    private string _sns_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"sns_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_id
    {
      get { return _sns_id; }
      set { _sns_id = value; }
    }
    private string _country;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string country
    {
      get { return _country; }
      set { _country = value; }
    }
    private team _team_data;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"team_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public team team_data
    {
      get { return _team_data; }
      set { _team_data = value; }
    }
    /// <summary>
    /// As in QuickBattleRes, reading into an existing instance merges into the current
    /// AttributeUnit rather than replacing it.
    /// </summary>
    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    /// <summary>
    /// standing_data nests a whole RankData under tag 9. RankData's thirteen members are all
    /// required, so the full record is written inside this message whenever it is present.
    /// </summary>
    private RankData _standing_data;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"standing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public RankData standing_data
    {
      get { return _standing_data; }
      set { _standing_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
