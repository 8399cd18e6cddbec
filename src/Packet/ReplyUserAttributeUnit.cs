/*
 * Reply carrying a status code and one AttributeUnit, both required. Here the AttributeUnit sits
 * under tag 2 with the name user_attribute, where other replies use tag 3 or higher and the name
 * attribute_data.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUserAttributeUnit")]
  public class ReplyUserAttributeUnit : global::ProtoBuf.IExtensible
  {
    public ReplyUserAttributeUnit() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// user_attribute stays null until a caller assigns it or a read finds tag 2. If the object
    /// already holds one, a read merges into it.
    /// </summary>
    private AttributeUnit _user_attribute;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_attribute", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AttributeUnit user_attribute
    {
      get { return _user_attribute; }
      set { _user_attribute = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
