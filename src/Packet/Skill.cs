/*
 * LaunchSkill sends a room id together with one skillData, and LaunchSkillRes replies with a
 * status code, an acknowledgement flag and a float rate. skillData names a character, its skill
 * ids, an active rate and a list of additional rates; its two lists are read-only and are filled
 * by appending as protobuf-net decodes them. All scalar fields and the nested skill_data are
 * marked required.
 */
using UnityEngine;

namespace Packet {
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LaunchSkill")]
	public partial class LaunchSkill : global::ProtoBuf.IExtensible{

		private long _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		/// <summary>
		/// A nested message at tag 2 with no initializer, so it is null on a fresh instance until
		/// assigned or decoded.
		/// </summary>
		private skillData _skill_data;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"skill_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public skillData skill_data
		{
			get { return _skill_data; }
			set { _skill_data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LaunchSkillRes")]
	public partial class LaunchSkillRes : global::ProtoBuf.IExtensible{
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Encoded as a varint at tag 2: true is 10 01 and false is 10 00, and both are sent
		/// because the field is required.
		/// </summary>
		private bool _launch_ack;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"launch_ack", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool launch_ack
		{
			get { return _launch_ack; }
			set { _launch_ack = value; }
		}
		/// <summary>
		/// FixedSize writes the float as four little-endian bytes after key 0x1D, so every value
		/// costs five bytes; 1.5f is 1D 00 00 C0 3F.
		/// </summary>
		private float _additional_rate;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"additional_rate", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		public float additional_rate
		{
			get { return _additional_rate; }
			set { _additional_rate = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

	/// <summary>
	/// The skill a character launches: its skill ids with the rate that activated it and the
	/// additional rates.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"skillData")]
	public partial class skillData : global::ProtoBuf.IExtensible{
		private int _character_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"character_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int character_id
		{
			get { return _character_id; }
			set { _character_id = value; }
		}
		/// <summary>
		/// Unpacked repeated varints, with one key per element in list order: skill ids 3 and 5
		/// encode as 10 03 10 05.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _skill_id = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name = @"skill_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> skill_id
		{
			get { return _skill_id; }
		}
		private int _active_rate;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"active_rate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int active_rate
		{
			get { return _active_rate; }
			set { _active_rate = value; }
		}
		/// <summary>
		/// Shares its name with LaunchSkillRes.additional_rate but holds ints, not a float. The two
		/// belong to different contracts and never map onto each other.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _additional_rate = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(4, Name = @"additional_rate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> additional_rate
		{
			get { return _additional_rate; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
