/*
 * A protobuf-net request whose single required field is user_sid, a 32-bit integer under tag 1,
 * alongside an extension store for unrecognised tags.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeFriendClaimRewardRequest")]
	public partial class TakeFriendClaimRewardRequest : global::ProtoBuf.IExtensible
	{
		public TakeFriendClaimRewardRequest() {}
		
		private int _user_sid;
		/// <summary>
		/// As a two's complement varint, a user_sid of 300 takes two bytes and any negative value
		/// takes ten.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int user_sid
		{
			get { return _user_sid; }
			set { _user_sid = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
