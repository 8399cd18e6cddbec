/*
 * Defines the message types exchanged through protobuf-net. Each is a plain class whose properties
 * are mapped to numbered protobuf fields by attributes, so the serializer can turn an instance
 * into compact binary and back. Request messages and their "Res" replies pair up by name, and
 * several replies embed other messages, such as ClearBonusStageRes carrying an AttributeUnit and a
 * list of UserReward. Every class keeps a private extension object, so fields whose tags it does
 * not declare survive a read and are written back out. The classes hold no logic beyond field
 * storage; every encoding choice lives in the attributes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	/// <summary>
	/// A flat record of 27 fields: tags 1 to 26 are required and tag 27 is optional. Tag numbers,
	/// not property names or declaration order, identify each value on the wire. Renumbering or
	/// reusing a tag therefore breaks compatibility with any peer built against the current layout.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="AttributeUnit")]
	public class AttributeUnit : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The public parameterless constructor lets the serializer create an empty instance before
		/// filling it. Before any field is read, every int and long is zero and every string is
		/// null.
		/// </summary>
		public AttributeUnit() {}

		/// <summary>
		/// Each backing field is touched only through its property, and the serializer reads and
		/// writes through that property.
		/// </summary>
		private int _attribute_status;
		/// <summary>
		/// TwosComplement writes a plain varint. Small non-negative values take one or two bytes,
		/// while a negative value is sign-extended to 64 bits and always takes ten bytes. For
		/// example, 5 encodes as one byte and -1 as ten.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="attribute_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int attribute_status
		{
			get { return _attribute_status; }
			set { _attribute_status = value; }
		}
		private int _account_sid;
		/// <summary>
		/// Because IsRequired is true, the serializer writes this field even when it holds zero,
		/// rather than treating zero as absent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
			get { return _account_sid; }
			set { _account_sid = value; }
		}
		private string _account_nickname;
		/// <summary>
		/// DataFormat.Default for a string means length-prefixed UTF-8. A three-letter ASCII value
		/// costs one tag byte, one length byte holding 3, and three data bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="account_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string account_nickname
		{
			get { return _account_nickname; }
			set { _account_nickname = value; }
		}
		private string _account_conuntry;
		/// <summary>
		/// Binary encoding uses only tag 4. The Name string and the property name can change
		/// without altering the bytes, as long as the tag stays.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="account_conuntry", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string account_conuntry
		{
			get { return _account_conuntry; }
			set { _account_conuntry = value; }
		}
		private int _account_status;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name="account_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_status
		{
			get { return _account_status; }
			set { _account_status = value; }
		}
		private string _bind_access_id;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name="bind_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bind_access_id
		{
			get { return _bind_access_id; }
			set { _bind_access_id = value; }
		}
		private string _bind_access_token;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name="bind_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bind_access_token
		{
			get { return _bind_access_token; }
			set { _bind_access_token = value; }
		}
		/// <summary>
		/// This field and the next two use the same varint rule, so negative amounts would each
		/// cost ten bytes.
		/// </summary>
		private int _official_emerald;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name="official_emerald", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int official_emerald
		{
			get { return _official_emerald; }
			set { _official_emerald = value; }
		}
		private int _account_emerald;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name="account_emerald", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_emerald
		{
			get { return _account_emerald; }
			set { _account_emerald = value; }
		}
		private int _account_gold;
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name="account_gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_gold
		{
			get { return _account_gold; }
			set { _account_gold = value; }
		}
		private int _account_aggro;
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name="account_aggro", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_aggro
		{
			get { return _account_aggro; }
			set { _account_aggro = value; }
		}
		private int _gashapon_status;
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name="gashapon_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int gashapon_status
		{
			get { return _gashapon_status; }
			set { _gashapon_status = value; }
		}
		/// <summary>
		/// Long fields with TwosComplement use the same 64-bit varint as the ints. The value is
		/// copied as a raw number, and no unit or time zone is applied here.
		/// </summary>
		private long _gashapon_date;
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name="gashapon_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long gashapon_date
		{
			get { return _gashapon_date; }
			set { _gashapon_date = value; }
		}
		private int _battle_rank;
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name="battle_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int battle_rank
		{
			get { return _battle_rank; }
			set { _battle_rank = value; }
		}
		private int _battle_experience;
		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name="battle_experience", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int battle_experience
		{
			get { return _battle_experience; }
			set { _battle_experience = value; }
		}
		private int _present_limit;
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name="present_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int present_limit
		{
			get { return _present_limit; }
			set { _present_limit = value; }
		}
		private int _present_amount;
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name="present_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int present_amount
		{
			get { return _present_amount; }
			set { _present_amount = value; }
		}
		private int _attendance_month;
		[global::ProtoBuf.ProtoMember(18, IsRequired = true, Name="attendance_month", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int attendance_month
		{
			get { return _attendance_month; }
			set { _attendance_month = value; }
		}
		private int _continuous_times;
		[global::ProtoBuf.ProtoMember(19, IsRequired = true, Name="continuous_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int continuous_times
		{
			get { return _continuous_times; }
			set { _continuous_times = value; }
		}
		private long _login_date;
		/// <summary>
		/// login_date, logout_date and create_date are plain longs. The serializer neither checks
		/// their order nor interprets them as times.
		/// </summary>
		[global::ProtoBuf.ProtoMember(20, IsRequired = true, Name="login_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long login_date
		{
			get { return _login_date; }
			set { _login_date = value; }
		}
		private long _logout_date;
		[global::ProtoBuf.ProtoMember(21, IsRequired = true, Name="logout_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long logout_date
		{
			get { return _logout_date; }
			set { _logout_date = value; }
		}
		private long _create_date;
		[global::ProtoBuf.ProtoMember(22, IsRequired = true, Name="create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long create_date
		{
			get { return _create_date; }
			set { _create_date = value; }
		}
		private int _reward_rank;
		[global::ProtoBuf.ProtoMember(23, IsRequired = true, Name="reward_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int reward_rank
		{
			get { return _reward_rank; }
			set { _reward_rank = value; }
		}
		private int _is_open_story_mode;
		/// <summary>
		/// is_open_story_mode is an int rather than a bool, so any integer, not just 0 or 1,
		/// travels under tag 24.
		/// </summary>
		[global::ProtoBuf.ProtoMember(24, IsRequired = true, Name="is_open_story_mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int is_open_story_mode
		{
			get { return _is_open_story_mode; }
			set { _is_open_story_mode = value; }
		}
		private int _tutorial_progress;
		[global::ProtoBuf.ProtoMember(25, IsRequired = true, Name="tutorial_progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int tutorial_progress
		{
			get { return _tutorial_progress; }
			set { _tutorial_progress = value; }
		}
		private int _first_gashapon_pet;
		[global::ProtoBuf.ProtoMember(26, IsRequired = true, Name="first_gashapon_pet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int first_gashapon_pet
		{
			get { return _first_gashapon_pet; }
			set { _first_gashapon_pet = value; }
		}
		private int _entertain_days = default(int);
		/// <summary>
		/// This is the only optional member of AttributeUnit. With IsRequired false and
		/// DefaultValue(0), the serializer skips tag 27 when the value is 0. A reader that finds no
		/// tag 27 leaves the field at its initializer of 0, so the receiver sees absent and zero
		/// the same way.
		/// </summary>
		[global::ProtoBuf.ProtoMember(27, IsRequired = false, Name="entertain_days", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		public int entertain_days
		{
			get { return _entertain_days; }
			set { _entertain_days = value; }
		}
		/// <summary>
		/// This field starts null. It later holds the raw bytes of any field whose tag the class
		/// does not map, for example a tag 28 from a peer with a larger schema, so those bytes can
		/// be emitted again on serialization.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// The explicit interface implementation keeps this method out of the public surface. The
		/// shared helper takes the field by ref and allocates the store only when createIfMissing
		/// is true and none exists yet; when it is false, an instance that never met an unknown
		/// field stays without one.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// One 64-bit user id plus five string slots. All six are required, so each slot is written
	/// even when it holds an empty string.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="BattleTeam")]
	public class BattleTeam : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The parameterless constructor follows the same pattern as in every class here: it is
		/// needed by the serializer, and it leaves user_id at 0 and the five strings null.
		/// </summary>
		public BattleTeam() {}
		
		private long _user_id;
		/// <summary>
		/// user_id is a 64-bit long here, while account_sid in AttributeUnit and BuffUnit is a
		/// 32-bit int. This code converts nothing between these fields.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private string _captain;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="captain", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string captain
		{
			get { return _captain; }
			set { _captain = value; }
		}
		private string _pet1;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="pet1", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string pet1
		{
			get { return _pet1; }
			set { _pet1 = value; }
		}
		private string _pet2;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="pet2", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string pet2
		{
			get { return _pet2; }
			set { _pet2 = value; }
		}
		private string _pet3;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name="pet3", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string pet3
		{
			get { return _pet3; }
			set { _pet3 = value; }
		}
		private string _pet4;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name="pet4", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string pet4
		{
			get { return _pet4; }
			set { _pet4 = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries a room_id and a bead_id under tags 1 and 2. BeadTurnRes answers with only a status
	/// code, so the reply does not echo which bead or room it refers to.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="BeadTurn")]
	public class BeadTurn : global::ProtoBuf.IExtensible
	{
		public BeadTurn() {}

		private long _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		private int _bead_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="bead_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bead_id
		{
			get { return _bead_id; }
			set { _bead_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Has a single required status_code. The meaning of its values is decided by whatever code
	/// sets it, not by this class.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="BeadTurnRes")]
	public class BeadTurnRes : global::ProtoBuf.IExtensible
	{
		public BeadTurnRes() {}

		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Pairs an int stage id with a repeated list of rewards.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="BonusStageInfo")]
	public class BonusStageInfo : global::ProtoBuf.IExtensible
	{
		public BonusStageInfo() {}
		
		private int _bonus_stage_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="bonus_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bonus_stage_id
		{
			get { return _bonus_stage_id; }
			set { _bonus_stage_id = value; }
		}
		/// <summary>
		/// The list field is readonly and has no setter, so the list is never null. protobuf-net
		/// appends decoded elements to this existing instance, and callers fill it with Add.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserReward> _rewards_list = new global::System.Collections.Generic.List<UserReward>();
		/// <summary>
		/// Repeated members take no IsRequired. Each UserReward is written as its own
		/// length-prefixed embedded message under tag 2, once per element. An empty list writes
		/// nothing, and the reader then sees an empty list rather than null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name="rewards_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserReward> rewards_list
		{
			get { return _rewards_list; }
		}
			
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Reports two win counters, a flag and a stage id. Nothing in this class compares
	/// player_win_times with required_win_times or derives isOpenBonusStage from them; the sender
	/// sets each value independently.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="BonusStageOpeningInfo")]
	public class BonusStageOpeningInfo : global::ProtoBuf.IExtensible
	{
		public BonusStageOpeningInfo() {}
		
		private int _player_win_times;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="player_win_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int player_win_times
		{
			get { return _player_win_times; }
			set { _player_win_times = value; }
		}
		private int _required_win_times;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="required_win_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int required_win_times
		{
			get { return _required_win_times; }
			set { _required_win_times = value; }
		}
		private bool _isOpenBonusStage;
		/// <summary>
		/// A bool with the default format is a one-byte varint, 0 or 1. Because it is required,
		/// false is still written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="isOpenBonusStage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isOpenBonusStage
		{
			get { return _isOpenBonusStage; }
			set { _isOpenBonusStage = value; }
		}
		/// <summary>
		/// Here bonus_stage_id is a string under tag 4, whereas BonusStageInfo, ClearBonusStage and
		/// ClearBonusStageRes carry an int. Code that moves the id between these messages has to
		/// convert it.
		/// </summary>
		private string _bonus_stage_id;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="bonus_stage_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bonus_stage_id
		{
			get { return _bonus_stage_id; }
			set { _bonus_stage_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Ten required ints and longs describing one buff record. Every field is written on each
	/// serialization, even when it is zero.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="BuffUnit")]
	public class BuffUnit : global::ProtoBuf.IExtensible
	{
		public BuffUnit() {}

		/// <summary>
		/// RecNo keeps its mixed-case name both as the property and as the wire Name. Only tag 1
		/// affects the bytes.
		/// </summary>
		private int _RecNo;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="RecNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RecNo
		{
			get { return _RecNo; }
			set { _RecNo = value; }
		}
		private int _account_sid;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
			get { return _account_sid; }
			set { _account_sid = value; }
		}
		private int _buff_code;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="buff_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int buff_code
		{
			get { return _buff_code; }
			set { _buff_code = value; }
		}
		private int _buff_socket;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="buff_socket", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int buff_socket
		{
			get { return _buff_socket; }
			set { _buff_socket = value; }
		}
		private int _buff_type;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name="buff_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int buff_type
		{
			get { return _buff_type; }
			set { _buff_type = value; }
		}
		private int _buff_effect;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name="buff_effect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int buff_effect
		{
			get { return _buff_effect; }
			set { _buff_effect = value; }
		}
		private int _buff_rarity;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name="buff_rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int buff_rarity
		{
			get { return _buff_rarity; }
			set { _buff_rarity = value; }
		}
		private int _parent_type;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name="parent_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int parent_type
		{
			get { return _parent_type; }
			set { _parent_type = value; }
		}
		private int _parent_code;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name="parent_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int parent_code
		{
			get { return _parent_code; }
			set { _parent_code = value; }
		}
		/// <summary>
		/// expire_date uses the same 64-bit varint as the other long fields. No expiry check
		/// happens in this class.
		/// </summary>
		private long _expire_date;
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name="expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long expire_date
		{
			get { return _expire_date; }
			set { _expire_date = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries only a room_id. The matching CheckConnectRes returns just a status code.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CheckConnect")]
	public class CheckConnect : global::ProtoBuf.IExtensible
	{
		public CheckConnect() {}

		private long _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Shaped like BeadTurnRes and CloseBattleRoomRes (one int at tag 1), so their bytes are
	/// identical for the same value. Only the type chosen at deserialization tells them apart.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CheckConnectRes")]
	public class CheckConnectRes : global::ProtoBuf.IExtensible
	{
		public CheckConnectRes() {}

		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A request carrying a single stage id.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CheckSingleStageReq")]
	public class CheckSingleStageReq : global::ProtoBuf.IExtensible
	{
		public CheckSingleStageReq() {}

		private int _stage_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int stage_id
		{
			get { return _stage_id; }
			set { _stage_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The reply echoes stage_id alongside status_code, which lets a receiver with several checks
	/// outstanding match each reply to its request.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CheckSingleStageRes")]
	public class CheckSingleStageRes : global::ProtoBuf.IExtensible
	{
		public CheckSingleStageRes() {}

		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private int _stage_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int stage_id
		{
			get { return _stage_id; }
			set { _stage_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Has the same tags and types as BonusStageInfo: an int at tag 1 and a repeated UserReward at
	/// tag 2. The two therefore encode to identical bytes for equal contents, yet they remain
	/// distinct types to the serializer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ClearBonusStage")]
	public class ClearBonusStage : global::ProtoBuf.IExtensible
	{
		public ClearBonusStage() {}
		
		private int _bonus_stage_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="bonus_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bonus_stage_id
		{
			get { return _bonus_stage_id; }
			set { _bonus_stage_id = value; }
		}
		/// <summary>
		/// Like every list here, this one is created with the object and only read through a
		/// getter. Replacing it is impossible, but clearing or adding to it changes what gets
		/// serialized.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserReward> _rewards_list = new global::System.Collections.Generic.List<UserReward>();
		[global::ProtoBuf.ProtoMember(2, Name="rewards_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserReward> rewards_list
		{
			get { return _rewards_list; }
		}
			
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Combines a status code, the stage id, the granted rewards under tag 3 and a full
	/// AttributeUnit snapshot under tag 4. A single reply can therefore carry both the rewards and
	/// the resulting account state.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ClearBonusStageRes")]
	public class ClearBonusStageRes : global::ProtoBuf.IExtensible
	{
		public ClearBonusStageRes() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private int _bonus_stage_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="bonus_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bonus_stage_id
		{
			get { return _bonus_stage_id; }
			set { _bonus_stage_id = value; }
		}
		private readonly global::System.Collections.Generic.List<UserReward> _rewards_list = new global::System.Collections.Generic.List<UserReward>();
		[global::ProtoBuf.ProtoMember(3, Name="rewards_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserReward> rewards_list
		{
			get { return _rewards_list; }
		}
			
		/// <summary>
		/// Starts null until assigned or read from the wire.
		/// </summary>
		private AttributeUnit _new_attribute_data;
		/// <summary>
		/// The nested AttributeUnit is written as a length-prefixed embedded message. On read, it
		/// is built by the same rules as a top-level AttributeUnit, including the optional tag 27.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="new_attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AttributeUnit new_attribute_data
		{
			get { return _new_attribute_data; }
			set { _new_attribute_data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Has a single required error_code and no text. Any message for the user has to be looked up
	/// from the code elsewhere.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="ClientErrorMessage")]
	public class ClientErrorMessage : global::ProtoBuf.IExtensible
	{
		public ClientErrorMessage() {}

		private int _error_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="error_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int error_code
		{
			get { return _error_code; }
			set { _error_code = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// room_id here is a 32-bit int, whereas BeadTurn, CheckConnect and DiceStep use long.
	/// Non-negative values within int range produce the same varint bytes either way, so they are
	/// interchangeable only inside that range.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CloseBattleRoom")]
	public class CloseBattleRoom : global::ProtoBuf.IExtensible
	{
		public CloseBattleRoom() {}

		private int _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Replies with a status code only.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CloseBattleRoomRes")]
	public class CloseBattleRoomRes : global::ProtoBuf.IExtensible
	{
		public CloseBattleRoomRes() {}

		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Properties are declared in tag order 1, 4, 5, 2, 3. protobuf-net orders output by tag,
	/// however, so the wire carries status_code, game_channel_id, user_data, user_pet and then
	/// gashapon_responses. Declaration position has no effect on the bytes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="DataGashaponResponses")]
	public class DataGashaponResponses : global::ProtoBuf.IExtensible
	{
		public DataGashaponResponses() {}
		
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		/// <summary>
		/// Holds one embedded UserPet per element under tag 4. It is appended to during reads,
		/// never reassigned.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UserPet> _user_pet = new global::System.Collections.Generic.List<UserPet>();
		[global::ProtoBuf.ProtoMember(4, Name="user_pet", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserPet> user_pet
		{
			get { return _user_pet; }
		}
			
		/// <summary>
		/// Holds one embedded GashaponRes per element under tag 5. Nothing links its count to
		/// user_pet's, so the two lists may differ in length.
		/// </summary>
		private readonly global::System.Collections.Generic.List<GashaponRes> _gashapon_responses = new global::System.Collections.Generic.List<GashaponRes>();
		[global::ProtoBuf.ProtoMember(5, Name="gashapon_responses", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GashaponRes> gashapon_responses
		{
			get { return _gashapon_responses; }
		}
		
		private long _game_channel_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="game_channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long game_channel_id
		{
			get { return _game_channel_id; }
			set { _game_channel_id = value; }
		}
		/// <summary>
		/// Required embedded UserData under tag 3. It stays null on a fresh instance until
		/// assigned.
		/// </summary>
		private UserData _user_data;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="user_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public UserData user_data
		{
			get { return _user_data; }
			set { _user_data = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries a room_id and a step_id, mirroring BeadTurn's shape under different field names.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="DiceStep")]
	public class DiceStep : global::ProtoBuf.IExtensible
	{
		public DiceStep() {}

		private long _room_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
			get { return _room_id; }
			set { _room_id = value; }
		}
		private int _step_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="step_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int step_id
		{
			get { return _step_id; }
			set { _step_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Unlike the other replies, it carries no status_code, only step_id at tag 1. Its bytes
	/// therefore match a CheckSingleStageReq with the same number.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="DiceStepRes")]
	public class DiceStepRes : global::ProtoBuf.IExtensible
	{
		public DiceStepRes() {}

		private int _step_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="step_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int step_id
		{
			get { return _step_id; }
			set { _step_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
