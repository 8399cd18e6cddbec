/*
 * Four required 32-bit integers describe an article code, a transform status, a transform code and
 * an amount. Their tags are 1, 2, 3 and 7, and readers match on those numbers, not on the field
 * order or names.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TransformUnit")]
	public partial class TransformUnit : global::ProtoBuf.IExtensible
	{
		public TransformUnit() {}
		
		private int _article_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"article_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int article_code
		{
			get { return _article_code; }
			set { _article_code = value; }
		}
		private int _transform_status;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"transform_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int transform_status
		{
			get { return _transform_status; }
			set { _transform_status = value; }
		}
		private int _transform_code;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"transform_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int transform_code
		{
			get { return _transform_code; }
			set { _transform_code = value; }
		}
		/// <summary>
		/// The amount travels under tag 7. Changing the number here would leave payloads that use 7
		/// unmatched, with their bytes kept only in the extension store.
		/// </summary>
		private int _transform_amount;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"transform_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int transform_amount
		{
			get { return _transform_amount; }
			set { _transform_amount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
