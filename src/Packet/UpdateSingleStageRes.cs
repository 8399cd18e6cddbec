/*
 * A protobuf-net response with a required status code and evaluate_star integer at tags 1 and 2, a
 * nested AttributeUnit at tag 3, and a repeated list of UserItem rewards at tag 4. The nested and
 * listed messages are length-delimited, while the integers are varints.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateSingleStageRes")]
	public partial class UpdateSingleStageRes : global::ProtoBuf.IExtensible
	{
		public UpdateSingleStageRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private int _evaluate_star;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"evaluate_star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int evaluate_star
		{
			get { return _evaluate_star; }
			set { _evaluate_star = value; }
		}
		/// <summary>
		/// Unlike the reward list, this reference is not pre-created, so it stays null until it is
		/// assigned or decoded.
		/// </summary>
		private AttributeUnit _attribute_data;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get { return _attribute_data; }
			set { _attribute_data = value; }
		}
		/// <summary>
		/// Rewards are only ever added, never reassigned. An empty list writes no tag 4 entries.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserItem> _user_reward = new global::System.Collections.Generic.List<UserItem>();
		[global::ProtoBuf.ProtoMember(4, Name=@"user_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserItem> user_reward
		{
			get { return _user_reward; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
