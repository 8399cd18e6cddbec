/*
 * Reply whose first member is a nested HeaderBase message rather than a plain int status code. It
 * is followed by a repeated list of UserFriend under tag 2 and a required AttributeUnit under tag
 * 3.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUserFriendData")]
  public class ReplyUserFriendData : global::ProtoBuf.IExtensible
  {
    public ReplyUserFriendData() {}
    
    /// <summary>
    /// header_base is a length-prefixed sub-message under tag 1. It starts null until assigned or
    /// read.
    /// </summary>
    private HeaderBase _header_base;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"header_base", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public HeaderBase header_base
    {
      get { return _header_base; }
      set { _header_base = value; }
    }
    /// <summary>
    /// user_friend is the only member that may be absent from the wire. It reads back as an empty
    /// list, never null, and entries are appended to any already present.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserFriend> _user_friend = new global::System.Collections.Generic.List<UserFriend>();
    [global::ProtoBuf.ProtoMember(2, Name=@"user_friend", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserFriend> user_friend
    {
      get { return _user_friend; }
    }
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
