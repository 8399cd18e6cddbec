/*
 * Seven required 32-bit integers at tags 1 through 7 make up this protobuf-net message. Each is a
 * plain field with a getter and setter, so the class stores any values and performs no range
 * checks. Because every field is required, all seven are written even when 0. A zeroed instance
 * therefore still serializes to seven tag-value pairs of two bytes each, 14 bytes in all.
 */
using System;
using ProtoBuf;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TariffUnit")]
	public partial class TariffUnit : global::ProtoBuf.IExtensible
	{
		public TariffUnit() {}

		private int _rank;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank
		{
			get { return _rank; }
			set { _rank = value; }
		}
		private int _bead_size;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bead_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bead_size
		{
			get { return _bead_size; }
			set { _bead_size = value; }
		}
		private int _tickets;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"tickets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int tickets
		{
			get { return _tickets; }
			set { _tickets = value; }
		}
		/// <summary>
		/// The two limits are independent fields, and this class does not check that upper_limit is
		/// at least lower_limit.
		/// </summary>
		private int _upper_limit;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"upper_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int upper_limit
		{
			get { return _upper_limit; }
			set { _upper_limit = value; }
		}
		private int _lower_limit;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"lower_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int lower_limit
		{
			get { return _lower_limit; }
			set { _lower_limit = value; }
		}
		private int _friend_present;
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"friend_present", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int friend_present
		{
			get { return _friend_present; }
			set { _friend_present = value; }
		}
		private int _gold_farm;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"gold_farm", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int gold_farm
		{
			get { return _gold_farm; }
			set { _gold_farm = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
