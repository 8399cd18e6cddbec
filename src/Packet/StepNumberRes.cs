/*
 * Holds a protobuf-net message of two required 32-bit integers, a status code under tag 1 and a
 * step id under tag 2. The extension slot keeps fields with any other tag, so re-serializing does
 * not drop them.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StepNumberRes")]
	public partial class StepNumberRes : global::ProtoBuf.IExtensible
	{
		public StepNumberRes() {}
		
		private int _status_code;
		/// <summary>
		/// Because the field is required, it is written even when it is 0. As a two's complement
		/// varint, a negative code costs 10 bytes, while 0 to 127 cost 1 byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private int _step_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"step_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int step_id
		{
			get { return _step_id; }
			set { _step_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
