/*
 * Request carrying an account_sid and a progress_id, both required varint integers under tags 1
 * and 2.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProgressLogReq")]
  public class ProgressLogReq : global::ProtoBuf.IExtensible
  {
    public ProgressLogReq() {}
    
    private int _account_sid;
    /// <summary>
    /// With TwosComplement, a non-negative value such as 300 takes two varint bytes. Any negative
    /// value takes ten, because it is sign-extended to 64 bits before encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
    private int _progress_id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"progress_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int progress_id
    {
      get { return _progress_id; }
      set { _progress_id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
