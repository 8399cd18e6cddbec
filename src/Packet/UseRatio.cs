/*
 * A protobuf-net request of two required 64-bit integers at tags 1 and 2, with an extension store
 * for undeclared tags.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseRatio")]
	public partial class UseRatio : global::ProtoBuf.IExtensible
	{
		public UseRatio() {}
		
		private long _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		/// <summary>
		/// user_sid is long here but int in UseItem and TakeFriendClaimRewardRequest. Both encode
		/// as varints, so a sid of 1 is one byte in either.
		/// </summary>
		private long _user_sid;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long user_sid
		{
			get { return _user_sid; }
			set { _user_sid = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
