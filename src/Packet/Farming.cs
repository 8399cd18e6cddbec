/*
 * Defines two protobuf-net message contracts with no logic of their own. UserFarming is a flat
 * record of one account's field status plus five numbered slots, each holding a starting date, an
 * end date and a fruit status. UserAskFarmingReq is a one-field request keyed by user_sid.
 * protobuf-net reads and writes both through their ProtoMember tags, so the tag numbers define the
 * wire layout, not the property names or their order. UserFarming is also embedded in UserData as
 * farming_data, so any change here changes that message as well.
 */
using System;
using ProtoBuf;

namespace Packet
{
	/// <summary>
	/// Every member is IsRequired, so all seventeen values are written on each serialization, even
	/// when they hold zero.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserFarming")]
	public class UserFarming : global::ProtoBuf.IExtensible
	{
		private int _account_sid;
		private int _field_status;
		/// <summary>
		/// Slot fields follow a fixed stride: slot n, from one to five, uses tags 3n, 3n+1 and 3n+2
		/// for starting date, end date and fruit status. For example, slot four is 3*4 = 12, then
		/// 13, then 14.
		/// </summary>
		private long _one_staring_date;
		private long _one_end_date;
		private int _one_fruit_status;
		private long _two_staring_date;
		private long _two_end_date;
		private int _two_fruit_status;
		private long _three_staring_date;
		private long _three_end_date;
		private int _three_fruit_status;
		private long _four_staring_date;
		private long _four_end_date;
		private int _four_fruit_status;
		private long _five_staring_date;
		private long _five_end_date;
		private int _five_fruit_status;

		/// <summary>
		/// TwosComplement is plain varint encoding. Small non-negative values take one or two
		/// bytes, but a negative int or long is sign-extended and takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
			get { return _account_sid; }
			set { _account_sid = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"field_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int field_status
		{
			get { return _field_status; }
			set { _field_status = value; }
		}
		/// <summary>
		/// Dates are stored as raw longs with no unit or epoch fixed by this class. Their meaning
		/// depends on whoever fills them, and the varint grows by one byte for every further seven
		/// bits of magnitude.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"one_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long one_staring_date
		{
			get { return _one_staring_date; }
			set { _one_staring_date = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"one_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long one_end_date
		{
			get { return _one_end_date; }
			set { _one_end_date = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"one_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int one_fruit_status
		{
			get { return _one_fruit_status; }
			set { _one_fruit_status = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"two_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long two_staring_date
		{
			get { return _two_staring_date; }
			set { _two_staring_date = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"two_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long two_end_date
		{
			get { return _two_end_date; }
			set { _two_end_date = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"two_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int two_fruit_status
		{
			get { return _two_fruit_status; }
			set { _two_fruit_status = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"three_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long three_staring_date
		{
			get { return _three_staring_date; }
			set { _three_staring_date = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"three_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long three_end_date
		{
			get { return _three_end_date; }
			set { _three_end_date = value; }
		}
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"three_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int three_fruit_status
		{
			get { return _three_fruit_status; }
			set { _three_fruit_status = value; }
		}
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"four_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long four_staring_date
		{
			get { return _four_staring_date; }
			set { _four_staring_date = value; }
		}
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"four_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long four_end_date
		{
			get { return _four_end_date; }
			set { _four_end_date = value; }
		}
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"four_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int four_fruit_status
		{
			get { return _four_fruit_status; }
			set { _four_fruit_status = value; }
		}
		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"five_staring_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long five_staring_date
		{
			get { return _five_staring_date; }
			set { _five_staring_date = value; }
		}
		/// <summary>
		/// From tag 16 onward the field key no longer fits in one byte: (16 &lt;&lt; 3) | 0 = 128,
		/// which is above the single-byte varint limit of 127. five_end_date and five_fruit_status
		/// each therefore cost one extra key byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"five_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long five_end_date
		{
			get { return _five_end_date; }
			set { _five_end_date = value; }
		}
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"five_fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int five_fruit_status
		{
			get { return _five_fruit_status; }
			set { _five_fruit_status = value; }
		}
		/// <summary>
		/// Holds any incoming fields whose tags this class does not declare, so they can be written
		/// back out unchanged. It stays null until protobuf-net requests it with createIfMissing
		/// set to true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// This is an explicit interface implementation, so it is reachable only through an
		/// IExtensible reference. Extensible.GetExtensionObject creates the store in the ref field
		/// when asked and returns it.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries only user_sid at tag 1. Because the member is required, a value of 0 is still sent
	/// rather than omitted.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserAskFarmingReq")]
	public class UserAskFarmingReq : global::ProtoBuf.IExtensible
	{
		private int _user_sid;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int user_sid
		{
			get { return _user_sid; }
			set { _user_sid = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
