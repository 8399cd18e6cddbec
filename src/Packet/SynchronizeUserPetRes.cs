/*
 * Carries a required status code at tag 1 and any number of UserPet messages at tag 2. Each pet is
 * written as its own length-delimited entry, and unknown tags go to the extension store.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeUserPetRes")]
	public partial class SynchronizeUserPetRes : global::ProtoBuf.IExtensible
	{
		public SynchronizeUserPetRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// The list is getter-only and created in the initializer, so it is never null.
		/// protobuf-net adds decoded pets to it, and an empty list leaves tag 2 out of the output
		/// entirely.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserPet> _user_pet = new global::System.Collections.Generic.List<UserPet>();
		[global::ProtoBuf.ProtoMember(2, Name=@"user_pet", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserPet> user_pet
		{
			get { return _user_pet; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
