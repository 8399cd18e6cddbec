/*
 * Notice about a rank change. It holds a status code, origin_rank and rank, a type, paired values
 * for friend present and gold tree harvest amount, and a message_list string. All nine members are
 * required and written every time. The paired members are separate tags, and nothing here keeps
 * them in any relation to each other.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankUpMessage")]
  public class RankUpMessage : global::ProtoBuf.IExtensible
  {
    public RankUpMessage() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// origin_rank and rank are plain ints under tags 2 and 3. Nothing here requires them to
    /// differ.
    /// </summary>
    private int _origin_rank;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"origin_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int origin_rank
    {
      get { return _origin_rank; }
      set { _origin_rank = value; }
    }
    private int _rank;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    /// <summary>
    /// type is a bare int rather than an enum, so any value, including ones the receiver does not
    /// know, passes through unchanged.
    /// </summary>
    private int _type;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// The binary encoding of oringin_friend_present uses tag 5, not the name. Renaming the C#
    /// property alone leaves the bytes unchanged, while changing the tag breaks compatibility.
    /// </summary>
    private int _oringin_friend_present;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"oringin_friend_present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int oringin_friend_present
    {
      get { return _oringin_friend_present; }
      set { _oringin_friend_present = value; }
    }
    private int _friend_present;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"friend_present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int friend_present
    {
      get { return _friend_present; }
      set { _friend_present = value; }
    }
    /// <summary>
    /// origin_gold_tree_harvest_amount and gold_tree_harvest_amount are 32-bit ints under tags 7
    /// and 8. A negative value takes ten bytes on the wire.
    /// </summary>
    private int _origin_gold_tree_harvest_amount;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"origin_gold_tree_harvest_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int origin_gold_tree_harvest_amount
    {
      get { return _origin_gold_tree_harvest_amount; }
      set { _origin_gold_tree_harvest_amount = value; }
    }
    private int _gold_tree_harvest_amount;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"gold_tree_harvest_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gold_tree_harvest_amount
    {
      get { return _gold_tree_harvest_amount; }
      set { _gold_tree_harvest_amount = value; }
    }
    /// <summary>
    /// message_list is a single string under tag 9, not a repeated field. It starts null until set.
    /// </summary>
    private string _message_list;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"message_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string message_list
    {
      get { return _message_list; }
      set { _message_list = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
