/*
 * Reply with a required status code, a list of int stage ids and a list of SingleStageUnit
 * messages. The two lists are independent fields, and nothing ties their lengths or order
 * together.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplySingleStageList")]
  public class ReplySingleStageList : global::ProtoBuf.IExtensible
  {
    public ReplySingleStageList() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    /// <summary>
    /// stage_list is a repeated varint without IsPacked, so each element carries its own key. For
    /// example, three ids 1, 2 and 3 take six bytes: one key byte and one value byte each.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _stage_list = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"stage_list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> stage_list
    {
      get { return _stage_list; }
    }
    /// <summary>
    /// Like stage_list, single_list is never null. It is appended to on read and omitted from the
    /// wire when empty.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SingleStageUnit> _single_list = new global::System.Collections.Generic.List<SingleStageUnit>();
    [global::ProtoBuf.ProtoMember(3, Name=@"single_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SingleStageUnit> single_list
    {
      get { return _single_list; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
