/*
 * Reply listing the rewards for one stage. It holds a required status code and stage_id plus a
 * repeated list of UserReward messages.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySingleStageRewardList")]
  public class ReplySingleStageRewardList : global::ProtoBuf.IExtensible
  {
    public ReplySingleStageRewardList() {}
    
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
    /// <summary>
    /// Under tag 3, each UserReward is written as its own length-prefixed entry. Decoded entries
    /// are added to this existing list, so a reused instance keeps its earlier rewards.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserReward> _stage_reward = new global::System.Collections.Generic.List<UserReward>();
    [global::ProtoBuf.ProtoMember(3, Name=@"stage_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserReward> stage_reward
    {
      get { return _stage_reward; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
