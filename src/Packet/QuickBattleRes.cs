/*
 * Reply to a quick battle request. It holds a status code, a room_id and a nested AttributeUnit,
 * all three marked required.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QuickBattleRes")]
  public class QuickBattleRes : global::ProtoBuf.IExtensible
  {
    public QuickBattleRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// room_id is a plain int under tag 2, encoded as a varint. Values 0 to 127 take one byte.
    /// </summary>
    private int _room_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    /// <summary>
    /// When tag 3 is read into a freshly built reply, protobuf-net creates the AttributeUnit.
    /// Reading into an object that already holds one merges the incoming fields into that instance
    /// instead of replacing it.
    /// </summary>
    private AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
