/*
 * A protobuf-net response with two required 32-bit integers at tags 1 and 2, both written even
 * when 0.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UseDiceRes")]
	public partial class UseDiceRes : global::ProtoBuf.IExtensible
	{
		public UseDiceRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// No bounds are applied to dice_number here; it carries whatever value the sender set.
		/// </summary>
		private int _dice_number;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int dice_number
		{
			get { return _dice_number; }
			set { _dice_number = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
