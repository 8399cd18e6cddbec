/*
 * A one-field protobuf-net message whose only data is a required integer sync_type under tag 1.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SynchronizeRequest")]
	public partial class SynchronizeRequest : global::ProtoBuf.IExtensible
	{
		public SynchronizeRequest() {}
		
		private int _sync_type;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"sync_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int sync_type
		{
			get { return _sync_type; }
			set { _sync_type = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// protobuf-net calls this to reach the store of unrecognised fields. With createIfMissing
		/// false it may return null; with true, the store is created the first time it is needed.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
