/*
 * Carries a purchase request as a protobuf-net message. The two integer members are always
 * written. The two string members are written only when they hold text. Fields the contract does
 * not declare are kept in a separate holder. Callers build it with the parameterless constructor,
 * fill the properties and pass it to a protobuf-net serializer.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProductPurchase")]
  public class ProductPurchase : global::ProtoBuf.IExtensible
  {
    public ProductPurchase() {}
    
    private int _product_sid;
    /// <summary>
    /// IsRequired makes the serializer write tag 1 even when product_sid is 0, so the receiver
    /// always gets an explicit value instead of an absent field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"product_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int product_sid
    {
      get { return _product_sid; }
      set { _product_sid = value; }
    }
    private int _account_sid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_sid
    {
      get { return _account_sid; }
      set { _account_sid = value; }
    }
    /// <summary>
    /// Starts as "" so a message read without tag 3 still yields an empty string rather than null.
    /// Because that value equals the DefaultValue below, protobuf-net leaves an empty transactions
    /// string off the wire.
    /// </summary>
    private string _transactions = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"transactions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string transactions
    {
      get { return _transactions; }
      set { _transactions = value; }
    }
    /// <summary>
    /// Follows the same rule as transactions: empty text is not sent, and a missing tag 4 reads
    /// back as "".
    /// </summary>
    private string _billing_data = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"billing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string billing_data
    {
      get { return _billing_data; }
      set { _billing_data = value; }
    }
    /// <summary>
    /// Holds any fields read from the wire whose tag numbers this class does not declare, so they
    /// survive a read-then-write round trip. GetExtensionObject creates the holder only when
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
