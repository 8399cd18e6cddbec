/*
 * Reply with a required status code and a list of TariffUnit messages under tag 2.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyQuickRankTariffList")]
  public class ReplyQuickRankTariffList : global::ProtoBuf.IExtensible
  {
    public ReplyQuickRankTariffList() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// Each TariffUnit is written as its own length-prefixed entry with tag 2. Deserializing into
    /// an existing instance appends to whatever the list already holds, so reusing one object
    /// accumulates entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TariffUnit> _tariff_list = new global::System.Collections.Generic.List<TariffUnit>();
    [global::ProtoBuf.ProtoMember(2, Name=@"tariff_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TariffUnit> tariff_list
    {
      get { return _tariff_list; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
