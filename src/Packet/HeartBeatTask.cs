/*
 * Holds one 64-bit sysTime value as field 1, sent as a required varint so it appears on the wire
 * even when zero; protobuf-net keeps any unmapped fields in the extension object.
 */
using global::System;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HeartBeatTask")]
	public partial class HeartBeatTask : global::ProtoBuf.IExtensible
	{
		private long _sysTime;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"sysTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long sysTime
		{
			get { return _sysTime; }
			set { _sysTime = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
