/*
 * Declares the request and response pair for binding an account to an external social login.
 * UserAccessBind carries a bind type plus three strings for the external id, the access token and
 * the nickname. UserAccessBindRes returns a status code and a user token. Both are protobuf-net
 * contracts whose behaviour lies entirely in their tags and data formats.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAccessBind")]
	public class UserAccessBind : global::ProtoBuf.IExtensible
	{
		private int _bind_type;
		private string _sns_access_id;
		private string _sns_access_token;
		private string _sns_nickname;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bind_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bind_type
		{
			get { return _bind_type; }
			set { _bind_type = value; }
		}
		/// <summary>
		/// With DataFormat.Default, protobuf-net writes strings as length-prefixed UTF-8. An empty
		/// string is still written, costing one key byte and one zero length byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sns_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string sns_access_id
		{
			get { return _sns_access_id; }
			set { _sns_access_id = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"sns_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string sns_access_token
		{
			get { return _sns_access_token; }
			set { _sns_access_token = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"sns_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string sns_nickname
		{
			get { return _sns_nickname; }
			set { _sns_nickname = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Tag numbering restarts at 1 here because tags are scoped to each message. status_code is
	/// required, so every reply carries it even when it is 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAccessBindRes")]
	public class UserAccessBindRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		private string _user_token;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_token
		{
			get { return _user_token; }
			set { _user_token = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
