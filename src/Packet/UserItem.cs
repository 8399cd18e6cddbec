/*
 * Defines UserItem, one inventory entry that travels inside UserData.user_item. It holds a string
 * ComposeKey, the owning account_sid, item code, type and amount, two status integers, and expiry
 * and creation dates as longs. Every member is required and written on each serialization, and the
 * class only stores values.
 */
using System;
using ProtoBuf;


namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserItem")]
	public class UserItem : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// ComposeKey is the only PascalCase member, and its contract name matches it. The name
		/// matters only for schema export; on the wire it is tag 1.
		/// </summary>
		private string _ComposeKey;
		private int _account_sid;
		private int _item_code;
		private int _item_type;
		/// <summary>
		/// item_amount is a signed int with no bound enforced here. A negative amount would be
		/// encoded in ten bytes.
		/// </summary>
		private int _item_amount;
		private int _item_status;
		private int _take_status;
		private long _expire_date;
		private long _create_date;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ComposeKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ComposeKey
		{
			get { return _ComposeKey; }
			set { _ComposeKey = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
			get { return _account_sid; }
			set { _account_sid = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int item_code
		{
			get { return _item_code; }
			set { _item_code = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int item_type
		{
			get { return _item_type; }
			set { _item_type = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"item_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int item_amount
		{
			get { return _item_amount; }
			set { _item_amount = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"item_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int item_status
		{
			get { return _item_status; }
			set { _item_status = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"take_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int take_status
		{
			get { return _take_status; }
			set { _take_status = value; }
		}
		/// <summary>
		/// Dates stored as longs cost more bytes as they grow. A value up to 127 fits in one byte,
		/// a value up to 16383 fits in two, and each further seven bits adds another byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long expire_date
		{
			get { return _expire_date; }
			set { _expire_date = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long create_date
		{
			get { return _create_date; }
			set { _create_date = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
