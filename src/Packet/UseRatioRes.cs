/*
 * Defines UseRatioRes, a two-integer protobuf-net reply. It holds a status code at tag 1 and a
 * random value at tag 2, both required and varint-encoded.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseRatioRes")]
	public class UseRatioRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		private int _random_value;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Under TwosComplement, a random_value from 0 to 127 fits in one byte, while any negative
		/// value takes ten bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"random_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int random_value
		{
			get { return _random_value; }
			set { _random_value = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
