/*
 * ProductList requests products by product type and user sid. ProductListRes answers with a status
 * code and a list of product entries, which protobuf-net appends to while decoding. Both fields of
 * the request are required varints, and both types keep unmapped fields in their extension
 * objects.
 */
using global::System;
using System.Collections.Generic;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ProductList")]
	public partial class ProductList : global::ProtoBuf.IExtensible
	{
		private int _product_type;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"product_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int product_type
		{
			get { return _product_type; }
			set { _product_type = value; }
		}
		/// <summary>
		/// user_sid is long here but int in HeaderBase and IntegralBase. Varint bytes are the same
		/// for values in int range, so 12345 encodes identically in both.
		/// </summary>
		private long _user_sid;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long user_sid
		{
			get { return _user_sid; }
			set { _user_sid = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ProductListRes")]
	public partial class ProductListRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Read-only; decoded product entries are added in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<product> _product = new global::System.Collections.Generic.List<product>();
		[global::ProtoBuf.ProtoMember(2, Name = @"product", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<product> product
		{
			get { return _product; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
