/*
 * A protobuf-net response that pairs a required status code at tag 1 with a repeated field of
 * UserRole messages at tag 2. An extension store carries unknown tags through a read and rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeUserRoleRes")]
	public partial class SynchronizeUserRoleRes : global::ProtoBuf.IExtensible
	{
		public SynchronizeUserRoleRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Callers fill this list with Add rather than assignment, since there is no setter.
		/// Merging more data into the same instance extends the list instead of replacing it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserRole> _user_role = new global::System.Collections.Generic.List<UserRole>();
		[global::ProtoBuf.ProtoMember(2, Name=@"user_role", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserRole> user_role
		{
			get { return _user_role; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
