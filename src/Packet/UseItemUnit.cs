/*
 * Three required 32-bit integers at tags 1 to 3 make up this message. It serves as the element
 * type of the use_item lists in UsePropsRequest and UsePropsResponses, so changing its tags
 * affects both messages.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseItemUnit")]
	public partial class UseItemUnit : global::ProtoBuf.IExtensible
	{
		public UseItemUnit() {}
		
		private int _use_currency;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"use_currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int use_currency
		{
			get { return _use_currency; }
			set { _use_currency = value; }
		}
		private int _use_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"use_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int use_id
		{
			get { return _use_id; }
			set { _use_id = value; }
		}
		/// <summary>
		/// Only tag 3 appears in the encoded bytes. The Name string matters to tools that work with
		/// field names, not to binary reads, so renaming the property leaves payloads unchanged.
		/// </summary>
		private int _use_amout;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"use_amout", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int use_amout
		{
			get { return _use_amout; }
			set { _use_amout = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
