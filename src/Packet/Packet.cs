/*
 * Defines protobuf-net message contracts that a client and server exchange as Protocol Buffers:
 * room open/join/list/leave traffic, step numbers, round ends, stage and bonus-stage starts, shop
 * versions, error codes and bulk user-data replies. Most requests have a matching class with the
 * same name plus "Res", and these replies put an int status_code at tag 1. Each class keeps plain
 * backing fields behind properties, and protobuf-net reads and writes those properties by tag
 * number. Each class also holds an extension object, so fields with unknown tags survive a decode
 * and re-encode. Nested types such as HeaderBase, team, RankData and room are declared elsewhere
 * in the namespace.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Packet
{
	/// <summary>
	/// Bulk reply carrying a user's map stages. It shares its layout with the other ReplyUser*Data
	/// classes: header_base at tag 1, one repeated field at tag 2 and attribute_data at tag 3.
	/// </summary>
	[Serializable, ProtoContract(Name = "ReplyUserMapStageData")]
	public class ReplyUserMapStageData : IExtensible
	{
		/// <summary>
		/// Explicit IExtensible implementation. Extensible.GetExtensionObject works through the ref
		/// field, so an extension store created on demand is kept in extensionObject and reused on
		/// later calls. With createIfMissing false and no store yet, it can return null.
		/// </summary>
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// The tag number, not the property name, identifies the field on the wire. Renumbering
		/// breaks compatibility with any peer built from the same schema. IsRequired makes the
		/// serializer emit the field even when its value is a default.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "header_base", DataFormat = DataFormat.Default)]
		public HeaderBase header_base
		{
			get
			{
				return this._header_base;
			}
			set
			{
				this._header_base = value;
			}
		}

		/// <summary>
		/// Getter-only repeated field. On decode, protobuf-net appends each incoming MapStage
		/// element to the existing list instead of assigning a new one. That is why the backing
		/// list has to exist before deserialization starts.
		/// </summary>
		[ProtoMember(2, Name = "map_stage", DataFormat = DataFormat.Default)]
		public List<MapStage> map_stage
		{
			get
			{
				return this._map_stage;
			}
		}

		[ProtoMember(3, IsRequired = true, Name = "attribute_data", DataFormat = DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get
			{
				return this._attribute_data;
			}
			set
			{
				this._attribute_data = value;
			}
		}

		private HeaderBase _header_base;

		/// <summary>
		/// Created when the object is constructed and never replaced, so map_stage is never null.
		/// An empty list writes no bytes for tag 2 and decodes back as empty.
		/// </summary>
		private readonly List<MapStage> _map_stage = new List<MapStage>();

		private AttributeUnit _attribute_data;

		/// <summary>
		/// Backing store for unknown-tag data. It stays null until GetExtensionObject is called
		/// with createIfMissing true.
		/// </summary>
		private IExtension extensionObject;
	}

	/// <summary>
	/// Bulk reply carrying the user's pets. It uses the same header/list/attribute tag layout as
	/// ReplyUserMapStageData.
	/// </summary>
	[Serializable, ProtoContract(Name = "ReplyUserPetData")]
	public class ReplyUserPetData : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "header_base", DataFormat = DataFormat.Default)]
		public HeaderBase header_base
		{
			get
			{
				return this._header_base;
			}
			set
			{
				this._header_base = value;
			}
		}

		/// <summary>
		/// Repeated UserPet entries at tag 2. This field is not marked required, so an empty list
		/// is simply absent from the encoded message.
		/// </summary>
		[ProtoMember(2, Name = "user_pet", DataFormat = DataFormat.Default)]
		public List<UserPet> user_pet
		{
			get
			{
				return this._user_pet;
			}
		}

		[ProtoMember(3, IsRequired = true, Name = "attribute_data", DataFormat = DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get
			{
				return this._attribute_data;
			}
			set
			{
				this._attribute_data = value;
			}
		}

		private HeaderBase _header_base;

		/// <summary>
		/// Readonly, so callers fill or clear it in place. Replacing the list is not possible
		/// through the property.
		/// </summary>
		private readonly List<UserPet> _user_pet = new List<UserPet>();

		private AttributeUnit _attribute_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Bulk reply carrying ranking rows as RankData entries. It uses the same three-tag layout as
	/// the other ReplyUser*Data classes.
	/// </summary>
	[Serializable, ProtoContract(Name = "ReplyUserRankingData")]
	public class ReplyUserRankingData : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "header_base", DataFormat = DataFormat.Default)]
		public HeaderBase header_base
		{
			get
			{
				return this._header_base;
			}
			set
			{
				this._header_base = value;
			}
		}

		/// <summary>
		/// Repeated RankData at tag 2. RankData also appears as a single standing_data value in
		/// RoomJoin and RoomJoinRes.
		/// </summary>
		[ProtoMember(2, Name = "rank_data", DataFormat = DataFormat.Default)]
		public List<RankData> rank_data
		{
			get
			{
				return this._rank_data;
			}
		}

		[ProtoMember(3, IsRequired = true, Name = "attribute_data", DataFormat = DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get
			{
				return this._attribute_data;
			}
			set
			{
				this._attribute_data = value;
			}
		}

		private HeaderBase _header_base;

		private readonly List<RankData> _rank_data = new List<RankData>();

		private AttributeUnit _attribute_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Bulk reply carrying the user's roles. It uses the same three-tag layout as the other
	/// ReplyUser*Data replies.
	/// </summary>
	[Serializable, ProtoContract(Name = "ReplyUserRoleData")]
	public class ReplyUserRoleData : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "header_base", DataFormat = DataFormat.Default)]
		public HeaderBase header_base
		{
			get
			{
				return this._header_base;
			}
			set
			{
				this._header_base = value;
			}
		}

		/// <summary>
		/// Repeated UserRole entries, filled by appending during decode because the property has no
		/// setter.
		/// </summary>
		[ProtoMember(2, Name = "user_role", DataFormat = DataFormat.Default)]
		public List<UserRole> user_role
		{
			get
			{
				return this._user_role;
			}
		}

		[ProtoMember(3, IsRequired = true, Name = "attribute_data", DataFormat = DataFormat.Default)]
		public AttributeUnit attribute_data
		{
			get
			{
				return this._attribute_data;
			}
			set
			{
				this._attribute_data = value;
			}
		}

		private HeaderBase _header_base;

		private readonly List<UserRole> _user_role = new List<UserRole>();

		private AttributeUnit _attribute_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Room-join message holding the joining player's identity, team and standing. Unlike most
	/// requests here, it also carries a status_code at tag 1.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomJoin")]
	public class RoomJoin : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// TwosComplement writes ints as plain varints. The key for tag 1 is the byte 0x08 ((1
		/// &lt;&lt; 3) | 0), so a required value of 0 still costs two bytes: 0x08 0x00. A negative
		/// value such as -1 is sign-extended to a ten-byte varint.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		/// <summary>
		/// Declared int here, whereas RoomLeave, RoomOpenRes and RoommateData use long. Both encode
		/// as varints, so the same room id reads the same either way only while it fits in 32 bits.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public int room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		/// <summary>
		/// Strings are length-delimited; at tag 3 the key byte is 0x1A ((3 &lt;&lt; 3) | 2). Marked
		/// required along with every other field of this class.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "player_name", DataFormat = DataFormat.Default)]
		public string player_name
		{
			get
			{
				return this._player_name;
			}
			set
			{
				this._player_name = value;
			}
		}

		[ProtoMember(4, IsRequired = true, Name = "sns_id", DataFormat = DataFormat.Default)]
		public string sns_id
		{
			get
			{
				return this._sns_id;
			}
			set
			{
				this._sns_id = value;
			}
		}

		/// <summary>
		/// Nested team message at tag 5, encoded as a length-delimited sub-message. RoomOpen and
		/// RoommateDataRes carry the same type.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = "team_data", DataFormat = DataFormat.Default)]
		public team team_data
		{
			get
			{
				return this._team_data;
			}
			set
			{
				this._team_data = value;
			}
		}

		/// <summary>
		/// Country as free text. Nothing in this class checks its format.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = "country", DataFormat = DataFormat.Default)]
		public string country
		{
			get
			{
				return this._country;
			}
			set
			{
				this._country = value;
			}
		}

		/// <summary>
		/// Single RankData value at tag 7. RoomJoinRes carries the same type at tag 2, so the same
		/// data can travel back in the reply.
		/// </summary>
		[ProtoMember(7, IsRequired = true, Name = "standing_data", DataFormat = DataFormat.Default)]
		public RankData standing_data
		{
			get
			{
				return this._standing_data;
			}
			set
			{
				this._standing_data = value;
			}
		}

		private int _status_code;

		private int _room_id;

		private string _player_name;

		private string _sns_id;

		private team _team_data;

		private string _country;

		private RankData _standing_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to RoomJoin: a status_code plus the standing_data that the reply carries.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomJoinRes")]
	public class RoomJoinRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		/// <summary>
		/// Required nested message; its key byte at tag 2 is 0x12 ((2 &lt;&lt; 3) | 2).
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "standing_data", DataFormat = DataFormat.Default)]
		public RankData standing_data
		{
			get
			{
				return this._standing_data;
			}
			set
			{
				this._standing_data = value;
			}
		}

		private int _status_code;

		private RankData _standing_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request to leave a room, identified only by a 64-bit room_id.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomLeave")]
	public class RoomLeave : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		private long _room_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to RoomLeave, with only a status code.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomLeaveRes")]
	public class RoomLeaveRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		private int _status_code;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Room-list request keyed by a position. Latitude and longitude are doubles at tags 1 and 2.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomList")]
	public class RoomList : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "latitude", DataFormat = DataFormat.TwosComplement)]
		public double latitude
		{
			get
			{
				return this._latitude;
			}
			set
			{
				this._latitude = value;
			}
		}

		[ProtoMember(2, IsRequired = true, Name = "longitude", DataFormat = DataFormat.TwosComplement)]
		public double longitude
		{
			get
			{
				return this._longitude;
			}
			set
			{
				this._longitude = value;
			}
		}

		private double _latitude;

		private double _longitude;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to RoomList: a status code and any number of room entries.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomListRes")]
	public class RoomListRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		/// <summary>
		/// Repeated room entries at tag 2. The backing list is created up front, so decoding
		/// appends to it and a reply with no rooms leaves it empty rather than null.
		/// </summary>
		[ProtoMember(2, Name = "room_data", DataFormat = DataFormat.Default)]
		public List<room> room_data
		{
			get
			{
				return this._room_data;
			}
		}

		private int _status_code;

		private readonly List<room> _room_data = new List<room>();

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request to open a room. It supplies a name, position, sns_id and the opener's team.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomOpen")]
	public class RoomOpen : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "room_name", DataFormat = DataFormat.Default)]
		public string room_name
		{
			get
			{
				return this._room_name;
			}
			set
			{
				this._room_name = value;
			}
		}

		/// <summary>
		/// Same position fields as RoomList, but shifted to tags 2 and 3 because room_name takes
		/// tag 1. Tags are per class, so the two messages are not interchangeable on the wire.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "latitude", DataFormat = DataFormat.TwosComplement)]
		public double latitude
		{
			get
			{
				return this._latitude;
			}
			set
			{
				this._latitude = value;
			}
		}

		[ProtoMember(3, IsRequired = true, Name = "longitude", DataFormat = DataFormat.TwosComplement)]
		public double longitude
		{
			get
			{
				return this._longitude;
			}
			set
			{
				this._longitude = value;
			}
		}

		[ProtoMember(4, IsRequired = true, Name = "sns_id", DataFormat = DataFormat.Default)]
		public string sns_id
		{
			get
			{
				return this._sns_id;
			}
			set
			{
				this._sns_id = value;
			}
		}

		[ProtoMember(5, IsRequired = true, Name = "team_data", DataFormat = DataFormat.Default)]
		public team team_data
		{
			get
			{
				return this._team_data;
			}
			set
			{
				this._team_data = value;
			}
		}

		private string _room_name;

		private double _latitude;

		private double _longitude;

		private string _sns_id;

		private team _team_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to RoomOpen: a status code and the room id.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoomOpenRes")]
	public class RoomOpenRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		/// <summary>
		/// A 64-bit room id, matching the long used by RoomLeave, RoundEnd, SendStepNumber and
		/// StepNumber.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		private int _status_code;

		private long _room_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request naming a room by its 64-bit id. RoommateDataRes returns a status code and a team for
	/// it.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoommateData")]
	public class RoommateData : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		private long _room_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to RoommateData: a single required team at tag 2 alongside the status code.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoommateDataRes")]
	public class RoommateDataRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		[ProtoMember(2, IsRequired = true, Name = "team_data", DataFormat = DataFormat.Default)]
		public team team_data
		{
			get
			{
				return this._team_data;
			}
			set
			{
				this._team_data = value;
			}
		}

		private int _status_code;

		private team _team_data;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Round-end message holding a room id and a user_sid, both 64-bit.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoundEnd")]
	public class RoundEnd : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		/// <summary>
		/// user_sid sits at tag 2 here, and also in SendStepNumber and StepNumber.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "user_sid", DataFormat = DataFormat.TwosComplement)]
		public long user_sid
		{
			get
			{
				return this._user_sid;
			}
			set
			{
				this._user_sid = value;
			}
		}

		private long _room_id;

		private long _user_sid;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to RoundEnd, with only a status code.
	/// </summary>
	[Serializable, ProtoContract(Name = "RoundEndRes")]
	public class RoundEndRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		private int _status_code;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request carrying a step number for a user in a room. It repeats the room_id/user_sid pair at
	/// tags 1 and 2 and adds step_id at tag 3.
	/// </summary>
	[Serializable, ProtoContract(Name = "SendStepNumber")]
	public class SendStepNumber : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		[ProtoMember(2, IsRequired = true, Name = "user_sid", DataFormat = DataFormat.TwosComplement)]
		public long user_sid
		{
			get
			{
				return this._user_sid;
			}
			set
			{
				this._user_sid = value;
			}
		}

		/// <summary>
		/// A 32-bit step value. Because it is required, a step of 0 is still written as the two
		/// bytes 0x18 0x00.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "step_id", DataFormat = DataFormat.TwosComplement)]
		public int step_id
		{
			get
			{
				return this._step_id;
			}
			set
			{
				this._step_id = value;
			}
		}

		private long _room_id;

		private long _user_sid;

		private int _step_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to SendStepNumber, with only a status code.
	/// </summary>
	[Serializable, ProtoContract(Name = "SendStepNumberRes")]
	public class SendStepNumberRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		private int _status_code;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Error message with only an error_code at tag 1. It has no status_code field, unlike the
	/// reply classes.
	/// </summary>
	[Serializable, ProtoContract(Name = "ServerErrorMessage")]
	public class ServerErrorMessage : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "error_code", DataFormat = DataFormat.TwosComplement)]
		public int error_code
		{
			get
			{
				return this._error_code;
			}
			set
			{
				this._error_code = value;
			}
		}

		private int _error_code;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request naming a product_type. Its reply class carries a version_id.
	/// </summary>
	[Serializable, ProtoContract(Name = "ShoppingMallVersion")]
	public class ShoppingMallVersion : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "product_type", DataFormat = DataFormat.TwosComplement)]
		public int product_type
		{
			get
			{
				return this._product_type;
			}
			set
			{
				this._product_type = value;
			}
		}

		private int _product_type;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to ShoppingMallVersion: a status code at tag 1 and a 32-bit version_id at tag 2.
	/// </summary>
	[Serializable, ProtoContract(Name = "ShoppingMallVersionRes")]
	public class ShoppingMallVersionRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		[ProtoMember(2, IsRequired = true, Name = "version_id", DataFormat = DataFormat.TwosComplement)]
		public int version_id
		{
			get
			{
				return this._version_id;
			}
			set
			{
				this._version_id = value;
			}
		}

		private int _status_code;

		private int _version_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request naming a stage by a 32-bit stage_index.
	/// </summary>
	[Serializable, ProtoContract(Name = "SinglePlayerStage")]
	public class SinglePlayerStage : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "stage_index", DataFormat = DataFormat.TwosComplement)]
		public int stage_index
		{
			get
			{
				return this._stage_index;
			}
			set
			{
				this._stage_index = value;
			}
		}

		private int _stage_index;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to SinglePlayerStage. It returns stage_index at tag 2 and a room_id at tag 3.
	/// </summary>
	[Serializable, ProtoContract(Name = "SinglePlayerStageRes")]
	public class SinglePlayerStageRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		[ProtoMember(2, IsRequired = true, Name = "stage_index", DataFormat = DataFormat.TwosComplement)]
		public int stage_index
		{
			get
			{
				return this._stage_index;
			}
			set
			{
				this._stage_index = value;
			}
		}

		/// <summary>
		/// Declared int, unlike the long room_id of RoomOpenRes. The varint form is shared, so
		/// values in the 32-bit range decode identically under either type.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public int room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		private int _status_code;

		private int _stage_index;

		private int _room_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Stage entry: a stage id plus starting_date and expiry_date as 64-bit integers. These classes
	/// do not interpret the dates or check their order.
	/// </summary>
	[Serializable, ProtoContract(Name = "SingleStageUnit")]
	public class SingleStageUnit : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "stage_id", DataFormat = DataFormat.TwosComplement)]
		public int stage_id
		{
			get
			{
				return this._stage_id;
			}
			set
			{
				this._stage_id = value;
			}
		}

		/// <summary>
		/// Stored as long with TwosComplement, so a negative value would take ten bytes on the
		/// wire; values of zero or above use only as many varint bytes as they need.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "starting_date", DataFormat = DataFormat.TwosComplement)]
		public long starting_date
		{
			get
			{
				return this._starting_date;
			}
			set
			{
				this._starting_date = value;
			}
		}

		[ProtoMember(3, IsRequired = true, Name = "expiry_date", DataFormat = DataFormat.TwosComplement)]
		public long expiry_date
		{
			get
			{
				return this._expiry_date;
			}
			set
			{
				this._expiry_date = value;
			}
		}

		private int _stage_id;

		private long _starting_date;

		private long _expiry_date;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Request naming a bonus stage by a 32-bit id.
	/// </summary>
	[Serializable, ProtoContract(Name = "StartBonusStage")]
	public class StartBonusStage : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "bonus_stage_id", DataFormat = DataFormat.TwosComplement)]
		public int bonus_stage_id
		{
			get
			{
				return this._bonus_stage_id;
			}
			set
			{
				this._bonus_stage_id = value;
			}
		}

		private int _bonus_stage_id;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Reply to StartBonusStage. It repeats the id at tag 2 and adds two required nested messages:
	/// stage info and opening info.
	/// </summary>
	[Serializable, ProtoContract(Name = "StartBonusStageRes")]
	public class StartBonusStageRes : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "status_code", DataFormat = DataFormat.TwosComplement)]
		public int status_code
		{
			get
			{
				return this._status_code;
			}
			set
			{
				this._status_code = value;
			}
		}

		[ProtoMember(2, IsRequired = true, Name = "bonus_stage_id", DataFormat = DataFormat.TwosComplement)]
		public int bonus_stage_id
		{
			get
			{
				return this._bonus_stage_id;
			}
			set
			{
				this._bonus_stage_id = value;
			}
		}

		/// <summary>
		/// BonusStageInfo at tag 3, encoded as a length-delimited sub-message.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = "stage_info", DataFormat = DataFormat.Default)]
		public BonusStageInfo stage_info
		{
			get
			{
				return this._stage_info;
			}
			set
			{
				this._stage_info = value;
			}
		}

		/// <summary>
		/// BonusStageOpeningInfo at tag 4. It is required like the other fields, so the serializer
		/// emits it whenever it is set.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name = "bonus_stage_opening_info", DataFormat = DataFormat.Default)]
		public BonusStageOpeningInfo bonus_stage_opening_info
		{
			get
			{
				return this._bonus_stage_opening_info;
			}
			set
			{
				this._bonus_stage_opening_info = value;
			}
		}

		private int _status_code;

		private int _bonus_stage_id;

		private BonusStageInfo _stage_info;

		private BonusStageOpeningInfo _bonus_stage_opening_info;

		private IExtension extensionObject;
	}

	/// <summary>
	/// Message with the same room_id/user_sid pair as SendStepNumber at tags 1 and 2, but without
	/// step_id. A SendStepNumber encoding read as StepNumber keeps tag 3 only in the extension
	/// store.
	/// </summary>
	[Serializable, ProtoContract(Name = "StepNumber")]
	public class StepNumber : IExtensible
	{
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		[ProtoMember(1, IsRequired = true, Name = "room_id", DataFormat = DataFormat.TwosComplement)]
		public long room_id
		{
			get
			{
				return this._room_id;
			}
			set
			{
				this._room_id = value;
			}
		}

		/// <summary>
		/// Same tag and type as user_sid in SendStepNumber and RoundEnd, so the three messages
		/// agree on this field's wire form.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = "user_sid", DataFormat = DataFormat.TwosComplement)]
		public long user_sid
		{
			get
			{
				return this._user_sid;
			}
			set
			{
				this._user_sid = value;
			}
		}

		private long _room_id;

		private long _user_sid;

		private IExtension extensionObject;
	}
}
