/*
 * Declares UserAskGameData, a request that pairs an integer ask_type with a HeaderBase
 * sub-message. Both members are required, at tags 1 and 2.
 */
using System;
using ProtoBuf;



namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAskGameData")]
	public class UserAskGameData : global::ProtoBuf.IExtensible
	{
		private int _ask_type;
		/// <summary>
		/// header_base starts null and is written as a length-prefixed embedded message under tag
		/// 2.
		/// </summary>
		private HeaderBase _header_base;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ask_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ask_type
		{
			get { return _ask_type; }
			set { _ask_type = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"header_base", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public HeaderBase header_base
		{
			get { return _header_base; }
			set { _header_base = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
