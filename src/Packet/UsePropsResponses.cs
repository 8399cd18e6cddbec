/*
 * A protobuf-net response of a required status code at tag 1 and a repeated list of UseItemUnit
 * entries at tag 2. The request places its list at tag 3 instead, so the two messages are not
 * interchangeable on the wire.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UsePropsResponses")]
	public partial class UsePropsResponses : global::ProtoBuf.IExtensible
	{
		public UsePropsResponses() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Decoded units are appended to this list, which is never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UseItemUnit> _use_item = new global::System.Collections.Generic.List<UseItemUnit>();
		[global::ProtoBuf.ProtoMember(2, Name=@"use_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UseItemUnit> use_item
		{
			get { return _use_item; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
