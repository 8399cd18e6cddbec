/*
 * A protobuf-net request of required scenes_status and target_code integers at tags 1 and 2 and a
 * repeated list of UseItemUnit entries at tag 3. Each unit is written as its own length-delimited
 * entry.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UsePropsRequest")]
	public partial class UsePropsRequest : global::ProtoBuf.IExtensible
	{
		public UsePropsRequest() {}
		
		private int _scenes_status;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"scenes_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int scenes_status
		{
			get { return _scenes_status; }
			set { _scenes_status = value; }
		}
		private int _target_code;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"target_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int target_code
		{
			get { return _target_code; }
			set { _target_code = value; }
		}
		/// <summary>
		/// The list is getter-only and pre-created, so add units before serializing. An empty list
		/// still yields a valid message carrying only the two integers.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UseItemUnit> _use_item = new global::System.Collections.Generic.List<UseItemUnit>();
		[global::ProtoBuf.ProtoMember(3, Name=@"use_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UseItemUnit> use_item
		{
			get { return _use_item; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
