/*
 * Reply with the same three-tag layout as ReplyUserFriendData: a HeaderBase under tag 1, a
 * repeated list under tag 2 and an AttributeUnit under tag 3. Here the list holds UserItem entries
 * in place of UserFriend.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyUserItemData")]
  public class ReplyUserItemData : global::ProtoBuf.IExtensible
  {
    public ReplyUserItemData() {}
    
    private HeaderBase _header_base;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"header_base", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public HeaderBase header_base
    {
      get { return _header_base; }
      set { _header_base = value; }
    }
    /// <summary>
    /// Each UserItem is written as its own tag-2 entry. Reading appends to this never-null list, so
    /// clear it before reusing the object if stale items must not remain.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserItem> _user_item = new global::System.Collections.Generic.List<UserItem>();
    [global::ProtoBuf.ProtoMember(2, Name=@"user_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserItem> user_item
    {
      get { return _user_item; }
    }
    /// <summary>
    /// attribute_data is required and null until set. A read into an object that already holds one
    /// merges into that AttributeUnit.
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
