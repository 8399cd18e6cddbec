/*
 * Holds the account-level message contracts. UserData is the large aggregate snapshot of one
 * account, UserLogin is the login request, and UserBead and UserDice are two inventory records
 * with the same shape: id, amount, expiry and creation date. UserData nests other contracts as
 * sub-messages, among them UserFarming and a list of UserItem, so serializing it walks into each
 * of those types in turn. Scalar members are required and always written, the two trailing
 * entertain members are optional with a zero default, and the lists are written only when
 * non-empty. None of the classes validate values.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;


namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserData")]
	public class UserData : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Nothing in these classes keeps this in step with farming_data.account_sid or with each
		/// UserItem.account_sid. Callers that need them to match must set them themselves.
		/// </summary>
		private int _account_sid;
		private string _account_nickname;
		private int _account_status;
		private int _account_level;
		private long _account_exp;
		private string _account_country;
		private int _official_emerald;
		private int _account_emerald;
		private int _account_gold;
		private int _account_aggro;
		private int _gashapon_status;
		private long _gashapon_date;
		private int _attendance_month;
		private int _continuous_times;
		private int _present_limit;
		private int _present_amount;
		private long _login_date;
		private long _logout_date;
		/// <summary>
		/// The sub-message references start null, and nothing in this class creates them. After
		/// deserialization, each is filled only if the incoming data contains its tag.
		/// </summary>
		private RankData _standing_data;
		private UserFarming _farming_data;
		/// <summary>
		/// The lists are readonly and created along with the object, so they are never null. With
		/// no setter available, protobuf-net fills them by calling Add on the existing list, so
		/// deserializing into an instance that already holds items appends to them rather than
		/// replacing them.
		/// </summary>
		private readonly List<UserRole> _user_role = new List<UserRole>();
		private readonly List<UserPet> _user_pet = new List<UserPet>();
		private readonly List<UserItem> _user_item = new List<UserItem>();
		private readonly List<MapStage> _map_stage = new List<MapStage>();
		private BonusStageOpeningInfo _bonus_stage_opening_info;
		private int _tutorial_progress;
		private int _first_gashapon_pet;
		/// <summary>
		/// Both trailing fields are initialised to the same zero that their DefaultValue attributes
		/// declare. That match is what lets an absent field and a zero field read back identically.
		/// </summary>
		private int _entertain_days = default(int);
		private long _entertain_dat = default(long);

		/// <summary>
		/// Tags 1 to 15 take a one-byte key each. From present_amount at tag 16 onward, every key
		/// takes two bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
			get { return _account_sid; }
			set { _account_sid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string account_nickname
		{
			get { return _account_nickname; }
			set { _account_nickname = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"account_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_status
		{
			get { return _account_status; }
			set { _account_status = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"account_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_level
		{
			get { return _account_level; }
			set { _account_level = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"account_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long account_exp
		{
			get { return _account_exp; }
			set { _account_exp = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"account_country", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string account_country
		{
			get { return _account_country; }
			set { _account_country = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"official_emerald", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int official_emerald
		{
			get { return _official_emerald; }
			set { _official_emerald = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"account_emerald", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_emerald
		{
			get { return _account_emerald; }
			set { _account_emerald = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"account_gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_gold
		{
			get { return _account_gold; }
			set { _account_gold = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"account_aggro", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_aggro
		{
			get { return _account_aggro; }
			set { _account_aggro = value; }
		}
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"gashapon_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int gashapon_status
		{
			get { return _gashapon_status; }
			set { _gashapon_status = value; }
		}
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"gashapon_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long gashapon_date
		{
			get { return _gashapon_date; }
			set { _gashapon_date = value; }
		}
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"attendance_month", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int attendance_month
		{
			get { return _attendance_month; }
			set { _attendance_month = value; }
		}
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"continuous_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int continuous_times
		{
			get { return _continuous_times; }
			set { _continuous_times = value; }
		}
		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"present_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int present_limit
		{
			get { return _present_limit; }
			set { _present_limit = value; }
		}
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"present_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int present_amount
		{
			get { return _present_amount; }
			set { _present_amount = value; }
		}
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"login_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long login_date
		{
			get { return _login_date; }
			set { _login_date = value; }
		}
		[global::ProtoBuf.ProtoMember(18, IsRequired = true, Name=@"logout_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long logout_date
		{
			get { return _logout_date; }
			set { _logout_date = value; }
		}
		/// <summary>
		/// Nested contracts with DataFormat.Default are written as length-prefixed embedded
		/// messages. standing_data goes under tag 19, followed by the bytes of its own members.
		/// </summary>
		[global::ProtoBuf.ProtoMember(19, IsRequired = true, Name=@"standing_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public RankData standing_data
		{
			get { return _standing_data; }
			set { _standing_data = value; }
		}
		/// <summary>
		/// farming_data reuses UserFarming, so its seventeen required members travel inside this
		/// message under tag 20.
		/// </summary>
		[global::ProtoBuf.ProtoMember(20, IsRequired = true, Name=@"farming_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public UserFarming farming_data
		{
			get { return _farming_data; }
			set { _farming_data = value; }
		}
		/// <summary>
		/// Repeated fields are not packed. Each UserRole is written as its own tag-21 entry with
		/// key (21 &lt;&lt; 3) | 2 = 170, which takes two bytes, followed by the element's length
		/// and body. An empty list writes nothing, and because the member is not required, its
		/// absence on read simply leaves the list empty.
		/// </summary>
		[global::ProtoBuf.ProtoMember(21, Name=@"user_role", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserRole> user_role
		{
			get { return _user_role; }
		}
	
		[global::ProtoBuf.ProtoMember(22, Name=@"user_pet", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserPet> user_pet
		{
			get { return _user_pet; }
		}
	
		/// <summary>
		/// Each element is a full UserItem message carrying its own account_sid and ComposeKey,
		/// separate from the account_sid at tag 1 here.
		/// </summary>
		[global::ProtoBuf.ProtoMember(23, Name=@"user_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserItem> user_item
		{
			get { return _user_item; }
		}
	
		[global::ProtoBuf.ProtoMember(24, Name=@"map_stage", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<MapStage> map_stage
		{
			get { return _map_stage; }
		}
	
		/// <summary>
		/// This member is required like standing_data even though it is declared after the repeated
		/// lists. Wire order follows tag number, not the order of declaration.
		/// </summary>
		[global::ProtoBuf.ProtoMember(25, IsRequired = true, Name=@"bonus_stage_opening_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public BonusStageOpeningInfo bonus_stage_opening_info
		{
			get { return _bonus_stage_opening_info; }
			set { _bonus_stage_opening_info = value; }
		}
		[global::ProtoBuf.ProtoMember(26, IsRequired = true, Name=@"tutorial_progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int tutorial_progress
		{
			get { return _tutorial_progress; }
			set { _tutorial_progress = value; }
		}
		[global::ProtoBuf.ProtoMember(27, IsRequired = true, Name=@"first_gashapon_pet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int first_gashapon_pet
		{
			get { return _first_gashapon_pet; }
			set { _first_gashapon_pet = value; }
		}
		/// <summary>
		/// The member is optional with a DefaultValue of 0, so protobuf-net skips writing it when
		/// the value is 0. A message without tag 28 leaves the field at its initializer, which is
		/// also 0, so a zero value and an absent field cannot be told apart.
		/// </summary>
		[global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"entertain_days", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int entertain_days
		{
			get { return _entertain_days; }
			set { _entertain_days = value; }
		}
		/// <summary>
		/// The same rule applies here to a long: writing 0 emits nothing. Any nonzero value, such
		/// as 5, costs a two-byte key, since 29 &lt;&lt; 3 = 232, plus one value byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"entertain_dat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long entertain_dat
		{
			get { return _entertain_dat; }
			set { _entertain_dat = value; }
		}
		/// <summary>
		/// This extension store keeps fields with tags outside 1 to 29, so unknown data survives a
		/// read and rewrite of UserData.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// This layout matches UserAccessBind type for type, but tag 2 holds the access token here and
	/// the access id there, and tag 3 is the reverse. Bytes of one parsed as the other would
	/// therefore swap those two strings.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserLogin")]
	public class UserLogin : global::ProtoBuf.IExtensible
	{
		private int _login_type;
		private string _user_access_token;
		private string _user_access_id;
		private string _user_sns_nickname;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"login_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int login_type
		{
			get { return _login_type; }
			set { _login_type = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_token
		{
			get { return _user_access_token; }
			set { _user_access_token = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
			get { return _user_access_id; }
			set { _user_access_id = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"user_sns_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_sns_nickname
		{
			get { return _user_sns_nickname; }
			set { _user_sns_nickname = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// UserBead and UserDice have the same five-member shape with tags 1 to 5 and matching types.
	/// Bytes written for one parse as the other, with each value landing in the member of the same
	/// position.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserBead")]
	public class UserBead : global::ProtoBuf.IExtensible
	{
		private int _bead_sid;
		private int _bead_id;
		private int _bead_amount;
		/// <summary>
		/// Expiry and creation dates are plain longs, and nothing here checks that expire_date
		/// comes after create_date.
		/// </summary>
		private long _expire_date;
		private long _create_date;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bead_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bead_sid
		{
			get { return _bead_sid; }
			set { _bead_sid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bead_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bead_id
		{
			get { return _bead_id; }
			set { _bead_id = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bead_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bead_amount
		{
			get { return _bead_amount; }
			set { _bead_amount = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long expire_date
		{
			get { return _expire_date; }
			set { _expire_date = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long create_date
		{
			get { return _create_date; }
			set { _create_date = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Apart from the member names, this is identical to UserBead on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserDice")]
	public class UserDice : global::ProtoBuf.IExtensible
	{
		private int _dice_sid;
		private int _dice_id;
		private int _dice_amount;
		private long _expire_date;
		private long _create_date;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dice_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int dice_sid
		{
			get { return _dice_sid; }
			set { _dice_sid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int dice_id
		{
			get { return _dice_id; }
			set { _dice_id = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"dice_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int dice_amount
		{
			get { return _dice_amount; }
			set { _dice_amount = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long expire_date
		{
			get { return _expire_date; }
			set { _expire_date = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long create_date
		{
			get { return _create_date; }
			set { _create_date = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
