/*
 * Wraps a single AttributeUnit as a required field at tag 1, written as a length-prefixed nested
 * message, with an extension store for unknown tags.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateAttributeUnit")]
	public partial class UpdateAttributeUnit : global::ProtoBuf.IExtensible
	{
		public UpdateAttributeUnit() {}
		
		/// <summary>
		/// There is no default instance; this stays null until it is set or decoded.
		/// </summary>
		private AttributeUnit _attribute_data;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get { return _attribute_data; }
			set { _attribute_data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
