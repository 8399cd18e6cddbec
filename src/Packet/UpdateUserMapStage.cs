/*
 * The only content of this protobuf-net message is a repeated list of MapStage messages at tag 1.
 * With the list empty, the message serializes to zero bytes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserMapStage")]
	public partial class UpdateUserMapStage : global::ProtoBuf.IExtensible
	{
		public UpdateUserMapStage() {}
		
		/// <summary>
		/// The list is pre-created and getter-only, so decoded stages are appended to whatever it
		/// already holds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<MapStage> _map_stage = new global::System.Collections.Generic.List<MapStage>();
		[global::ProtoBuf.ProtoMember(1, Name=@"map_stage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MapStage> map_stage
		{
			get { return _map_stage; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
