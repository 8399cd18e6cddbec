/*
 * A protobuf-net response with three required integers at tags 1 to 3, followed by a repeated list
 * of UserFriend messages at tag 4. The class holds whatever values it is given, and nothing here
 * ties invited_number to invited_limit. Unknown tags go into the extension store.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeFriendClaimRewardResponses")]
	public partial class TakeFriendClaimRewardResponses : global::ProtoBuf.IExtensible
	{
		public TakeFriendClaimRewardResponses() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private int _invited_limit;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"invited_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int invited_limit
		{
			get { return _invited_limit; }
			set { _invited_limit = value; }
		}
		private int _invited_number;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"invited_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int invited_number
		{
			get { return _invited_number; }
			set { _invited_number = value; }
		}
		/// <summary>
		/// The reference is read-only, so protobuf-net appends decoded friends to this list. An
		/// empty list emits nothing for tag 4.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserFriend> _friend_data = new global::System.Collections.Generic.List<UserFriend>();
		[global::ProtoBuf.ProtoMember(4, Name=@"friend_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserFriend> friend_data
		{
			get { return _friend_data; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
