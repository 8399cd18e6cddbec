/*
 * Defines three protobuf-net messages: a per-account row (Leaderboard), a prize rule
 * (LeaderboardPrize), and a response that carries a channel id and a board type with two lists of
 * rows. When a response is deserialized, decoded Leaderboard rows are appended to its two
 * read-only lists, one list per tag, so readers walk leaderboard and user_leaderboard rather than
 * replacing them. Every scalar field is required, so zeros are still sent. Each type parks
 * unmapped fields in its extension object so they round-trip.
 */
using global::System;
using System.Collections.Generic;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Leaderboard")]
	public partial class Leaderboard : global::ProtoBuf.IExtensible
	{
		private int _account_sid;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
			get { return _account_sid; }
			set { _account_sid = value; }
		}
		/// <summary>
		/// Sent as length-prefixed UTF-8 text under tag 2. There is no initializer, so the field
		/// starts null and stays null if a decoded message lacks it.
		/// </summary>
		private string _account_nickname;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"account_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string account_nickname
		{
			get { return _account_nickname; }
			set { _account_nickname = value; }
		}
		private string _sns_access_id;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"sns_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string sns_access_id
		{
			get { return _sns_access_id; }
			set { _sns_access_id = value; }
		}
		private int _rank;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank
		{
			get { return _rank; }
			set { _rank = value; }
		}
		private int _place;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"place", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int place
		{
			get { return _place; }
			set { _place = value; }
		}
		/// <summary>
		/// score is 64-bit here, unlike the int score in IntegralBase, so values above
		/// 2,147,483,647 survive.
		/// </summary>
		private long _score;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long score
		{
			get { return _score; }
			set { _score = value; }
		}
		private string _country;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string country
		{
			get { return _country; }
			set { _country = value; }
		}
		/// <summary>
		/// protobuf-net asks for this object to keep fields whose tags it does not map, and writes
		/// them back on serialize; the other two types in this namespace block follow the same
		/// pattern.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeaderboardPrize")]
	public partial class LeaderboardPrize : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// LeaderboardPrize carries the same ten tags with the same types as
		/// LeaderboardPrizeSetting, so bytes written for one decode into the other; protobuf
		/// matches fields by tag number, not by contract name.
		/// </summary>
		private string _cycle_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cycle_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string cycle_code
		{
			get { return _cycle_code; }
			set { _cycle_code = value; }
		}
		private int _least_win_times;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"least_win_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int least_win_times
		{
			get { return _least_win_times; }
			set { _least_win_times = value; }
		}
		private int _rank_section_lower;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"rank_section_lower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_section_lower
		{
			get { return _rank_section_lower; }
			set { _rank_section_lower = value; }
		}
		private int _rank_section_upper;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"rank_section_upper", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_section_upper
		{
			get { return _rank_section_upper; }
			set { _rank_section_upper = value; }
		}
		/// <summary>
		/// Rewards come as three fixed reward/quantity pairs at tags 5 to 10 rather than a list.
		/// All six are required, so every slot is sent even when it holds 0.
		/// </summary>
		private int _reward_1;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"reward_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int reward_1
		{
			get { return _reward_1; }
			set { _reward_1 = value; }
		}
		private int _quantity_1;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"quantity_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int quantity_1
		{
			get { return _quantity_1; }
			set { _quantity_1 = value; }
		}
		private int _reward_2;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"reward_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int reward_2
		{
			get { return _reward_2; }
			set { _reward_2 = value; }
		}
		private int _quantity_2;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"quantity_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int quantity_2
		{
			get { return _quantity_2; }
			set { _quantity_2 = value; }
		}
		private int _reward_3;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"reward_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int reward_3
		{
			get { return _reward_3; }
			set { _reward_3 = value; }
		}
		private int _quantity_3;
		/// <summary>
		/// Tag 10 still fits in a one-byte key, (10 &lt;&lt; 3) | 0 = 0x50; any tag up to 15 keeps
		/// a one-byte key.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"quantity_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int quantity_3
		{
			get { return _quantity_3; }
			set { _quantity_3 = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeaderboardResponse")]
	public partial class LeaderboardResponse : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		private long _game_channel_id;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"game_channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long game_channel_id
		{
			get { return _game_channel_id; }
			set { _game_channel_id = value; }
		}
		private int _leaderboard_type;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"leaderboard_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int leaderboard_type
		{
			get { return _leaderboard_type; }
			set { _leaderboard_type = value; }
		}
		/// <summary>
		/// Read-only with no setter, so protobuf-net fills it by adding each decoded Leaderboard to
		/// this same list in wire order. An empty list writes no bytes for tag 4.
		/// </summary>
		private readonly global::System.Collections.Generic.List<Leaderboard> _leaderboard = new global::System.Collections.Generic.List<Leaderboard>();
		[global::ProtoBuf.ProtoMember(4, Name = @"leaderboard", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<Leaderboard> leaderboard
		{
			get { return _leaderboard; }
		}

		/// <summary>
		/// A second list of the same row type under tag 5. Decoding separates it from leaderboard
		/// purely by tag, so the key in front of each row decides which list the row joins.
		/// </summary>
		private readonly global::System.Collections.Generic.List<Leaderboard> _user_leaderboard = new global::System.Collections.Generic.List<Leaderboard>();
		[global::ProtoBuf.ProtoMember(5, Name = @"user_leaderboard", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<Leaderboard> user_leaderboard
		{
			get { return _user_leaderboard; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
