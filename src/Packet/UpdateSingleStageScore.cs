/*
 * Three required integers at tags 1 to 3 and a repeated list of UserItem messages at tag 4. The
 * layout matches UpdateUserWorldScore tag for tag and type for type, so the bytes of one decode as
 * the other, even though the two classes are separate.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateSingleStageScore")]
	public partial class UpdateSingleStageScore : global::ProtoBuf.IExtensible
	{
		public UpdateSingleStageScore() {}
		
		private int _battle_status;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battle_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int battle_status
		{
			get { return _battle_status; }
			set { _battle_status = value; }
		}
		private int _room_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		/// <summary>
		/// A negative score is legal for int and encodes as a ten-byte varint under TwosComplement,
		/// while a score of 100 takes one byte.
		/// </summary>
		private int _score;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		/// <summary>
		/// The list is getter-only, so populate it with Add before serializing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserItem> _use_item_data = new global::System.Collections.Generic.List<UserItem>();
		[global::ProtoBuf.ProtoMember(4, Name=@"use_item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserItem> use_item_data
		{
			get { return _use_item_data; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
