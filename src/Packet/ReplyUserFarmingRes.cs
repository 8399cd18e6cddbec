/*
 * Reply with a required status code and a list of FarmingReq messages. The FarmingReq type is used
 * here as the element type of a reply.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUserFarmingRes")]
  public class ReplyUserFarmingRes : global::ProtoBuf.IExtensible
  {
    public ReplyUserFarmingRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// The list is created once and never replaced. Reading appends one FarmingReq per tag-2 entry,
    /// and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FarmingReq> _farming_data = new global::System.Collections.Generic.List<FarmingReq>();
    [global::ProtoBuf.ProtoMember(2, Name=@"farming_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FarmingReq> farming_data
    {
      get { return _farming_data; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
