/*
 * Declares two protobuf-net contracts: a team's captain, pet list and carried item, dice and bead
 * codes, and a room entry that adds an id, name, sns_id, country and distance to a similar lineup.
 * Each property maps to a numbered wire field. Those numbers, not the property names, identify the
 * data, so renumbering a field breaks reading of bytes written before. Both classes keep wire
 * fields they do not recognise in an extension object, so those fields survive a read and a
 * re-write.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	/// <summary>
	/// A team: the captain, up to four pets and the item, dice and orb (bead) it carries. Also kept
	/// in the local save, which deep-copies it with BinaryFormatter, hence Serializable.
	/// </summary>
	[Serializable, ProtoContract(Name = "team")]
	public class team : IExtensible
	{
		/// <summary>
		/// IsRequired makes protobuf-net write this field even when it is 0, so a captain of 0 is
		/// still present on the wire.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "captain", DataFormat = DataFormat.TwosComplement)]
		public int captain
		{
			get { return this._captain; }
			set { this._captain = value; }
		}

		/// <summary>
		/// Without IsRequired, an empty list writes nothing. When reading, each pet entry is
		/// appended to the list the object already holds.
		/// </summary>
		[ProtoMember(2, Name = "pet_list", DataFormat = DataFormat.Default)]
		public List<UserPet> pet_list
		{
			get { return this._pet_list; }
			set { this._pet_list = value; }
		}

		[ProtoMember(3, IsRequired = true, Name = "item_code", DataFormat = DataFormat.TwosComplement)]
		public int item_code
		{
			get { return this._item_code; }
			set { this._item_code = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "dice_code", DataFormat = DataFormat.TwosComplement)]
		public int dice_code
		{
			get { return this._dice_code; }
			set { this._dice_code = value; }
		}

		[ProtoMember(5, IsRequired = true, Name = "bead_code", DataFormat = DataFormat.TwosComplement)]
		public int bead_code
		{
			get { return this._bead_code; }
			set { this._bead_code = value; }
		}

		/// <summary>
		/// protobuf-net calls this to store or fetch unrecognised fields; createIfMissing asks for
		/// the holder to be made on first use.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _captain;

		/// <summary>
		/// Starts empty, so a message with no pet entries reads back as an empty list rather than
		/// null. The setter can still replace it, null included.
		/// </summary>
		private List<UserPet> _pet_list = new List<UserPet>();

		private int _item_code;

		private int _dice_code;

		private int _bead_code;

		/// <summary>
		/// Holds unrecognised wire fields between a read and a write. It stays null until
		/// protobuf-net first needs it.
		/// </summary>
		private IExtension extensionObject;
	}

	/// <summary>
	/// An open room of the room list (RoomListRes.room_data): the host's name, place and team.
	/// </summary>
	[Serializable, ProtoContract(Name = "room")]
	public class room : IExtensible
	{
		[ProtoMember(1, IsRequired = true, Name = "id", DataFormat = DataFormat.TwosComplement)]
		public int id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		[ProtoMember(2, IsRequired = true, Name = "name", DataFormat = DataFormat.Default)]
		public string name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		[ProtoMember(3, IsRequired = true, Name = "sns_id", DataFormat = DataFormat.Default)]
		public string sns_id
		{
			get { return this._sns_id; }
			set { this._sns_id = value; }
		}

		[ProtoMember(4, IsRequired = true, Name = "country", DataFormat = DataFormat.Default)]
		public string country
		{
			get { return this._country; }
			set { this._country = value; }
		}

		/// <summary>
		/// TwosComplement is a plain varint, so a negative distance costs ten bytes on the wire.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = "distance", DataFormat = DataFormat.TwosComplement)]
		public int distance
		{
			get { return this._distance; }
			set { this._distance = value; }
		}

		[ProtoMember(6, IsRequired = true, Name = "captain", DataFormat = DataFormat.TwosComplement)]
		public int captain
		{
			get { return this._captain; }
			set { this._captain = value; }
		}

		/// <summary>
		/// Getter only: protobuf-net fills this read-only list in place while reading, so code adds
		/// to pet_list instead of assigning it.
		/// </summary>
		[ProtoMember(7, Name = "pet_list", DataFormat = DataFormat.Default)]
		public List<UserPet> pet_list
		{
			get { return this._pet_list; }
		}

		[ProtoMember(8, IsRequired = true, Name = "item_code", DataFormat = DataFormat.TwosComplement)]
		public int item_code
		{
			get { return this._item_code; }
			set { this._item_code = value; }
		}

		[ProtoMember(9, IsRequired = true, Name = "dice_code", DataFormat = DataFormat.TwosComplement)]
		public int dice_code
		{
			get { return this._dice_code; }
			set { this._dice_code = value; }
		}

		[ProtoMember(10, IsRequired = true, Name = "bead_type", DataFormat = DataFormat.TwosComplement)]
		public int bead_type
		{
			get { return this._bead_type; }
			set { this._bead_type = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private int _id;

		private string _name;

		private string _sns_id;

		private string _country;

		private int _distance;

		private int _captain;

		/// <summary>
		/// readonly keeps the same list object for the room's lifetime. Only its contents change,
		/// through reading or through callers' Add.
		/// </summary>
		private readonly List<UserPet> _pet_list = new List<UserPet>();

		private int _item_code;

		private int _dice_code;

		private int _bead_type;

		private IExtension extensionObject;
	}
}
