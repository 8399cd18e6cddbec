/*
 * A protobuf-net response made of a required status code under tag 1 and a repeated list of
 * UserItem messages under tag 2. The list is created empty with each instance, so readers never
 * see null, and an empty list writes no bytes for tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeUserItemRes")]
	public partial class SynchronizeUserItemRes : global::ProtoBuf.IExtensible
	{
		public SynchronizeUserItemRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// The list has no setter, so protobuf-net fills it by adding elements. Merging a second
		/// payload into the same instance appends to the items already there unless the list is
		/// cleared first.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserItem> _user_item = new global::System.Collections.Generic.List<UserItem>();
		[global::ProtoBuf.ProtoMember(2, Name=@"user_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserItem> user_item
		{
			get { return _user_item; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
