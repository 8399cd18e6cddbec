/*
 * A protobuf-net response with required status_code and rank_score integers at tags 1 and 2,
 * required nested AttributeUnit, RankData and BonusStageOpeningInfo messages at tags 3, 4 and 7,
 * and two repeated lists at tags 5 and 6. The lists are created empty with each instance and
 * filled by adding. The three nested references start null and must be assigned by the caller.
 * Unknown tags are kept in the extension store.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUserWorldScoreRes")]
	public partial class UpdateUserWorldScoreRes : global::ProtoBuf.IExtensible
	{
		public UpdateUserWorldScoreRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private int _rank_score;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_score
		{
			get { return _rank_score; }
			set { _rank_score = value; }
		}
		/// <summary>
		/// Each nested message is written length-prefixed: a key, the byte length, and then the
		/// inner message's own fields.
		/// </summary>
		private AttributeUnit _attribute_data;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get { return _attribute_data; }
			set { _attribute_data = value; }
		}
		private RankData _rank_data;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"rank_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public RankData rank_data
		{
			get { return _rank_data; }
			set { _rank_data = value; }
		}
		private readonly global::System.Collections.Generic.List<UserItem> _user_reward = new global::System.Collections.Generic.List<UserItem>();
		[global::ProtoBuf.ProtoMember(5, Name=@"user_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserItem> user_reward
		{
			get { return _user_reward; }
		}
		/// <summary>
		/// A list of three RankUpMessage items produces three separate tag 6 entries, not one
		/// combined block. An empty list produces none.
		/// </summary>
		private readonly global::System.Collections.Generic.List<RankUpMessage> _rank_up_message = new global::System.Collections.Generic.List<RankUpMessage>();
		[global::ProtoBuf.ProtoMember(6, Name=@"rank_up_message", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<RankUpMessage> rank_up_message
		{
			get { return _rank_up_message; }
		}
		/// <summary>
		/// This field uses tag 7 after the two repeated fields. The tag, not its position in the
		/// class, decides where readers find it.
		/// </summary>
		private BonusStageOpeningInfo _bonus_stage_opening_info;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"bonus_stage_opening_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public BonusStageOpeningInfo bonus_stage_opening_info
		{
			get { return _bonus_stage_opening_info; }
			set { _bonus_stage_opening_info = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
