/*
 * A protobuf-net response that returns a required status code at tag 1 and one required UserItem
 * at tag 2. This is the same nested type that UseItem sends at tag 3.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseItemRes")]
	public partial class UseItemRes : global::ProtoBuf.IExtensible
	{
		public UseItemRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Starts null; once assigned, the item is written as a length-prefixed nested message.
		/// </summary>
		private UserItem _item_data;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
