/*
 * A protobuf-net request made of a required 64-bit room_id at tag 1 and a required nested dice
 * message at tag 2, plus an extension store.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseDice")]
	public partial class UseDice : global::ProtoBuf.IExtensible
	{
		public UseDice() {}
		
		/// <summary>
		/// The field is declared long, so room ids beyond the 32-bit range fit. It is still a
		/// varint, so small ids stay one or two bytes.
		/// </summary>
		private long _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		/// <summary>
		/// This stays null until assigned; there is no default instance.
		/// </summary>
		private dice _dice_data;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public dice dice_data
		{
			get { return _dice_data; }
			set { _dice_data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
