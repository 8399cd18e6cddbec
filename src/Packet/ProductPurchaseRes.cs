/*
 * Reply to a purchase. It holds a required status code and a list of GashaponRes messages, sent as
 * repeated field 2 with one length-prefixed entry per element.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProductPurchaseRes")]
  public class ProductPurchaseRes : global::ProtoBuf.IExtensible
  {
    public ProductPurchaseRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// Created up front and read-only, so the property is never null. On deserialization
    /// protobuf-net appends decoded entries to this same list, and an empty list puts nothing on
    /// the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GashaponRes> _gashapon_responses = new global::System.Collections.Generic.List<GashaponRes>();
    [global::ProtoBuf.ProtoMember(2, Name=@"gashapon_responses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GashaponRes> gashapon_responses
    {
      get { return _gashapon_responses; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
