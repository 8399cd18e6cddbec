/*
 * Defines request/response pairs for messages. MessageSend carries a list of message entries,
 * MessageList asks by user access id and message type, and MessageAction applies one action code
 * to a list of message sids. Each has a response holding status_code at tag 1, and MessageListRes
 * also returns message entries. List properties have no setter, so protobuf-net decodes by
 * appending to the list each instance already owns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MessageSend")]
	public partial class MessageSend : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// MessageSend has no required field, so an instance with an empty list and no kept
		/// extensions serializes to zero bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<message> _message = new global::System.Collections.Generic.List<message>();
		[global::ProtoBuf.ProtoMember(1, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<message> message
		{
			get { return _message; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MessageSendRes")]
	public partial class MessageSendRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A response with only status_code; a code of 0 still writes two bytes, 08 00.
		/// </summary>
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MessageList")]
	public partial class MessageList : global::ProtoBuf.IExtensible
	{
		private string _user_access_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
			get { return _user_access_id; }
			set { _user_access_id = value; }
		}
		/// <summary>
		/// Sent as a varint at tag 2. A negative type would take ten bytes, because TwosComplement
		/// writes it as a 64-bit two's-complement varint.
		/// </summary>
		private int _message_type;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"message_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int message_type
		{
			get { return _message_type; }
			set { _message_type = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MessageListRes")]
	public partial class MessageListRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Same element type and wire shape as MessageSend.message, but at tag 2, since tag 1 here
		/// holds status_code.
		/// </summary>
		private readonly global::System.Collections.Generic.List<message> _message = new global::System.Collections.Generic.List<message>();
		[global::ProtoBuf.ProtoMember(2, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<message> message
		{
			get { return _message; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MessageAction")]
	public partial class MessageAction : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Repeated 64-bit varints without packing, so each sid gets its own 0x08 key. Two sids 7
		/// and 9 encode as 08 07 08 09, four bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<long> _message_sid = new global::System.Collections.Generic.List<long>();
		[global::ProtoBuf.ProtoMember(1, Name = @"message_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<long> message_sid
		{
			get { return _message_sid; }
		}

		/// <summary>
		/// One action code covers every sid in message_sid. It is required, so it is sent even with
		/// an empty sid list.
		/// </summary>
		private int _message_action;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"message_action", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int message_action
		{
			get { return _message_action; }
			set { _message_action = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MessageActionRes")]
	public partial class MessageActionRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
