/*
 * Reply sent for a cleared single stage. It holds status code, stage_id, room_id, stage_score,
 * start_number, a nested AttributeUnit and a list of UserReward. The first six members are
 * required and always written. The reward list is omitted when empty.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySingleStageRewardClearance")]
  public class ReplySingleStageRewardClearance : global::ProtoBuf.IExtensible
  {
    public ReplySingleStageRewardClearance() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _stage_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stage_id
    {
      get { return _stage_id; }
      set { _stage_id = value; }
    }
    private int _room_id;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    /// <summary>
    /// stage_score is a 32-bit int. Values up to 2147483647 fit, and a negative score would take
    /// ten bytes as a TwosComplement varint.
    /// </summary>
    private int _stage_score;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"stage_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stage_score
    {
      get { return _stage_score; }
      set { _stage_score = value; }
    }
    private int _start_number;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"start_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int start_number
    {
      get { return _start_number; }
      set { _start_number = value; }
    }
    /// <summary>
    /// The nested AttributeUnit follows the merge-on-read rule: reading into an object that already
    /// holds one updates that instance.
    /// </summary>
    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    /// <summary>
    /// stage_reward uses tag 7 here but tag 3 in ReplySingleStageRewardList, so the reward entries
    /// sit at different field numbers in the two replies. The list is never null and reads back
    /// empty when absent.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserReward> _stage_reward = new global::System.Collections.Generic.List<UserReward>();
    [global::ProtoBuf.ProtoMember(7, Name=@"stage_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserReward> stage_reward
    {
      get { return _stage_reward; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
