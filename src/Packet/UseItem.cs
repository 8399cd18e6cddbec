/*
 * A protobuf-net request of required 32-bit room_id and user_sid integers at tags 1 and 2 and a
 * required nested UserItem at tag 3, alongside an extension store for undeclared tags.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseItem")]
	public partial class UseItem : global::ProtoBuf.IExtensible
	{
		public UseItem() {}
		
		/// <summary>
		/// room_id is an int here while UseDice and UseRatio declare it long. The wire format is a
		/// varint either way.
		/// </summary>
		private int _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		private int _user_sid;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int user_sid
		{
			get { return _user_sid; }
			set { _user_sid = value; }
		}
		/// <summary>
		/// This holds a single item, not a list, and is null until assigned.
		/// </summary>
		private UserItem _item_data;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public UserItem item_data
		{
			get { return _item_data; }
			set { _item_data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
