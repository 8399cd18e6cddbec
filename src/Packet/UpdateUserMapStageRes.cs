/*
 * A protobuf-net response carrying just a required status code at tag 1, plus an extension store
 * for tags it does not declare.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserMapStageRes")]
	public partial class UpdateUserMapStageRes : global::ProtoBuf.IExtensible
	{
		public UpdateUserMapStageRes() {}
		
		private int _status_code;
		/// <summary>
		/// Because the field is required, it is written even at 0, encoding as the two bytes 0x08
		/// 0x00.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
