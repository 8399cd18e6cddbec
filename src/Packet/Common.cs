#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Packet
{

    /// <summary>
    /// The pet record, tags 1 to 16. The ProtoContract Name is used only for schema output, because
    /// the wire carries tag numbers alone. A property can be renamed freely, but changing a tag
    /// number breaks every peer that already reads this record.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserPet")]
    public class UserPet : global::ProtoBuf.IExtensible
    {
        private string _ComposeKey;
        /// <summary>
        /// Tag 1 with wire type 2 (length-delimited) gives key byte 0x0A, so a three-character
        /// ASCII key encodes as 0A 03 followed by the three bytes. IsRequired makes the serializer
        /// write the field even when it holds its default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ComposeKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ComposeKey
        {
            get { return _ComposeKey; }
            set { _ComposeKey = value; }
        }
        private int _account_sid;
        /// <summary>
        /// TwosComplement writes a plain varint. For example, 150 becomes the two bytes 96 01,
        /// while any negative int is sign-extended to 64 bits and always takes ten bytes. ZigZag is
        /// not used, so negative values cost the most on every int field in this file.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }
        private int _pet_code;
        /// <summary>
        /// The value keeps its TwosComplement varint form; no range check happens here, so any int
        /// the caller sets is sent as is.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"pet_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_code
        {
            get { return _pet_code; }
            set { _pet_code = value; }
        }
        private int _pet_rarity;
        /// <summary>
        /// Because every one of these int fields is required, a value of 0 is still written as two
        /// bytes: the key byte and a single 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"pet_rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_rarity
        {
            get { return _pet_rarity; }
            set { _pet_rarity = value; }
        }
        private int _pet_level;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"pet_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_level
        {
            get { return _pet_level; }
            set { _pet_level = value; }
        }
        private int _pet_upgrade_limit;
        /// <summary>
        /// Tags 6 and 7 are independent ints. The record does not check or keep any relation
        /// between the limit and the exp value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"pet_upgrade_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_upgrade_limit
        {
            get { return _pet_upgrade_limit; }
            set { _pet_upgrade_limit = value; }
        }
        private int _pet_upgrade_exp;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"pet_upgrade_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_upgrade_exp
        {
            get { return _pet_upgrade_exp; }
            set { _pet_upgrade_exp = value; }
        }
        private int _cumulative_number;
        /// <summary>
        /// For tags up to 15 the key fits in one byte, computed as (tag &lt;&lt; 3) | wire type.
        /// Here that is (8 &lt;&lt; 3) | 0 = 0x40.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"cumulative_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cumulative_number
        {
            get { return _cumulative_number; }
            set { _cumulative_number = value; }
        }
        private int _pet_socket;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"pet_socket", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_socket
        {
            get { return _pet_socket; }
            set { _pet_socket = value; }
        }
        private int _pet_health;
        /// <summary>
        /// Tags 10 to 12 are plain varint ints like the others. Nothing in this class derives or
        /// bounds them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"pet_health", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_health
        {
            get { return _pet_health; }
            set { _pet_health = value; }
        }
        private int _pet_speed;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"pet_speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_speed
        {
            get { return _pet_speed; }
            set { _pet_speed = value; }
        }
        private int _pet_attack;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"pet_attack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_attack
        {
            get { return _pet_attack; }
            set { _pet_attack = value; }
        }
        /// <summary>
        /// The list is created once with the object and the field is readonly, so the property has
        /// no setter. protobuf-net fills the existing list, and when it merges into an instance
        /// that already holds buffs, the decoded items are appended rather than replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.BuffUnit> _pet_buff = new global::System.Collections.Generic.List<global::Packet.BuffUnit>();
        /// <summary>
        /// Tag 16 is declared between tags 12 and 13, but protobuf-net writes members in tag order,
        /// so the buffs go after create_date (15). The key is (16 &lt;&lt; 3) | 2 = 130, which
        /// needs two varint bytes (82 01) for each element. Each BuffUnit is written as its own
        /// tag-16 entry, and an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, Name=@"pet_buff", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.BuffUnit> pet_buff
        {
            get { return _pet_buff; }
        }

        private int _take_status;
        /// <summary>
        /// Tag 13 follows tag 12 in numbering even though the list above sits between them in the
        /// source. Only the number matters.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"take_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int take_status
        {
            get { return _take_status; }
            set { _take_status = value; }
        }
        private long _expire_date;
        /// <summary>
        /// The long fields use the same varint rule as the ints: positive values take 1 to 9 bytes,
        /// negatives take ten. The class does not interpret the stored number.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long expire_date
        {
            get { return _expire_date; }
            set { _expire_date = value; }
        }
        private long _create_date;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long create_date
        {
            get { return _create_date; }
            set { _create_date = value; }
        }
        /// <summary>
        /// Backing store for unknown fields. It stays null until the serializer or a caller asks
        /// for it with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit IExtensible implementation, so it is reachable only through the interface. It
        /// delegates to Extensible.GetExtensionObject, which creates the store on demand and keeps
        /// it in extensionObject by reference.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// A single-field request that carries only a name string under tag 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserRegister")]
    public class UserRegister : global::ProtoBuf.IExtensible
    {
        private string _user_name;
        /// <summary>
        /// Required string at tag 1. An empty name is still written as 0A 00, two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The reply to UserRegister. It pairs a status code with the new user's id and a token string,
    /// each always written because all three are required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserRegisterRes")]
    public class UserRegisterRes : global::ProtoBuf.IExtensible
    {
        private int _status_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private long _user_id;
        /// <summary>
        /// A long varint, so ids above int range fit. Same encoding as UserToken.user_id at tag 1
        /// there.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        private string _user_token;
        /// <summary>
        /// Tag 3 here, but tag 2 in UserTokenRes. The number is per message, so the same name can
        /// sit under different tags in different contracts.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"user_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string user_token
        {
            get { return _user_token; }
            set { _user_token = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Declares tags 2, 3, 4, 6 and 7 only. An incoming tag 1 or 5 is not mapped to any property
    /// and ends up in the extension store, so it survives a decode and re-encode unchanged.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserReward")]
    public class UserReward : global::ProtoBuf.IExtensible
    {
        private int _account_sid;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }
        private int _reward_contrast;
        /// <summary>
        /// Plain int varint at tag 3. The class does not compute or check it against the other
        /// reward fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"reward_contrast", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_contrast
        {
            get { return _reward_contrast; }
            set { _reward_contrast = value; }
        }
        private int _reward_type;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"reward_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_type
        {
            get { return _reward_type; }
            set { _reward_type = value; }
        }
        private int _reward_code;
        /// <summary>
        /// Jumps from tag 4 to tag 6, with no member at 5. Adding a new member later must either
        /// reuse 5 knowingly or pick an unused number.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"reward_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_code
        {
            get { return _reward_code; }
            set { _reward_code = value; }
        }
        private int _reward_amount;
        /// <summary>
        /// Amount is a signed int sent as a TwosComplement varint, so a negative amount costs ten
        /// bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"reward_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_amount
        {
            get { return _reward_amount; }
            set { _reward_amount = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The role record, tags 1 to 9. Its shape matches UserPet with fewer stats: a key string,
    /// owner, code, rarity, a long exp, buffs and three status or date fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserRole")]
    public class UserRole : global::ProtoBuf.IExtensible
    {
        private string _ComposeKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ComposeKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ComposeKey
        {
            get { return _ComposeKey; }
            set { _ComposeKey = value; }
        }
        private int _account_sid;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }
        private int _role_code;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"role_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int role_code
        {
            get { return _role_code; }
            set { _role_code = value; }
        }
        private int _role_rarity;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"role_rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int role_rarity
        {
            get { return _role_rarity; }
            set { _role_rarity = value; }
        }
        private long _role_exp;
        /// <summary>
        /// Experience is a long here, unlike the int stat fields in UserPet. On the wire both are
        /// varints, so the choice only changes the range the C# side can hold.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"role_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long role_exp
        {
            get { return _role_exp; }
            set { _role_exp = value; }
        }
        /// <summary>
        /// Same append-on-merge behaviour as pet_buff: the readonly list is never replaced, only
        /// filled.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::Packet.BuffUnit> _role_buff = new global::System.Collections.Generic.List<global::Packet.BuffUnit>();
        /// <summary>
        /// Tag 9 is declared before tags 6 to 8 but is written last in tag order. Key (9 &lt;&lt;
        /// 3) | 2 = 0x4A, one byte per buff entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"role_buff", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::Packet.BuffUnit> role_buff
        {
            get { return _role_buff; }
        }

        private int _take_status;
        /// <summary>
        /// Required int at tag 6. It is written even when 0, as 30 00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"take_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int take_status
        {
            get { return _take_status; }
            set { _take_status = value; }
        }
        private long _expire_date;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"expire_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long expire_date
        {
            get { return _expire_date; }
            set { _expire_date = value; }
        }
        private long _create_date;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long create_date
        {
            get { return _create_date; }
            set { _create_date = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The team record: an owner id, one role slot, four fixed pet slots and three more slot ids,
    /// all required ints under tags 1 to 9. The slots are separate fields rather than a list, so
    /// exactly nine fields are always present on the wire.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserTeam")]
    public class UserTeam : global::ProtoBuf.IExtensible
    {
        private int _account_sid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int account_sid
        {
            get { return _account_sid; }
            set { _account_sid = value; }
        }
        private int _role_sid;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"role_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int role_sid
        {
            get { return _role_sid; }
            set { _role_sid = value; }
        }
        private int _pet_one_sid;
        /// <summary>
        /// Each pet slot is its own tag, 3 to 6, and is always written. A slot holding 0 still
        /// costs two bytes, for example 18 00 for tag 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"pet_one_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_one_sid
        {
            get { return _pet_one_sid; }
            set { _pet_one_sid = value; }
        }
        private int _pet_two_sid;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"pet_two_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_two_sid
        {
            get { return _pet_two_sid; }
            set { _pet_two_sid = value; }
        }
        private int _pet_three_sid;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"pet_three_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_three_sid
        {
            get { return _pet_three_sid; }
            set { _pet_three_sid = value; }
        }
        private int _pet_four_sid;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"pet_four_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pet_four_sid
        {
            get { return _pet_four_sid; }
            set { _pet_four_sid = value; }
        }
        private int _bead_sid;
        /// <summary>
        /// Tags 7 to 9 are the last three slot ids. With nine one-byte keys and small values, an
        /// all-zero team encodes in 18 bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"bead_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int bead_sid
        {
            get { return _bead_sid; }
            set { _bead_sid = value; }
        }
        private int _dice_sid;
        /// <summary>
        /// This is an int, while the dice contract stores its own dice_sid as a long. Both are
        /// varints, so the bytes match for values within int range.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"dice_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dice_sid
        {
            get { return _dice_sid; }
            set { _dice_sid = value; }
        }
        private int _item_sid;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"item_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_sid
        {
            get { return _item_sid; }
            set { _item_sid = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// A request holding only a long user id at tag 1, key byte 0x08.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserToken")]
    public class UserToken : global::ProtoBuf.IExtensible
    {
        private long _user_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// The reply to UserToken. It carries a status code and a token string, both required and
    /// always written.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserTokenRes")]
    public class UserTokenRes : global::ProtoBuf.IExtensible
    {
        private int _status_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code
        {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private string _user_token;
        /// <summary>
        /// Length-delimited string at tag 2, key byte 0x12, followed by the UTF-8 byte length and
        /// the bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string user_token
        {
            get { return _user_token; }
            set { _user_token = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }


    /// <summary>
    /// The dice record: a long id, an int type and a list of int face values. The list is declared
    /// first but carries tag 3, so it is written after the two scalar fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"dice")]
    public class dice : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly list of ints, filled in place during deserialization. Merging into an existing
        /// instance appends the decoded values to those already present.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _dice_value = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// No IsPacked is set, so each element carries its own key byte (3 &lt;&lt; 3) | 0 = 0x18.
        /// For example, values 1 and 6 encode as 18 01 18 06, four bytes, and an empty list writes
        /// nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"dice_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> dice_value
        {
            get { return _dice_value; }
        }

        private long _dice_sid;
        /// <summary>
        /// Tag 1 long id, written first, as 08 followed by the varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dice_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long dice_sid
        {
            get { return _dice_sid; }
            set { _dice_sid = value; }
        }
        private int _dice_type;
        /// <summary>
        /// Tag 2 int type. The class does not tie it to the number of entries in dice_value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dice_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dice_type
        {
            get { return _dice_type; }
            set { _dice_type = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }


    /// <summary>
    /// The item record: four required scalars under tags 1 to 4, with no lists or nested messages.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"item")]
    public class item : global::ProtoBuf.IExtensible
    {
        private long _item_sid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"item_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long item_sid
        {
            get { return _item_sid; }
            set { _item_sid = value; }
        }
        private long _item_type;
        /// <summary>
        /// item_type is a long here but an int in message and product. The varint bytes agree for
        /// any value within int range.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long item_type
        {
            get { return _item_type; }
            set { _item_type = value; }
        }
        private int _item_value;
        /// <summary>
        /// Tags 3 and 4 are independent ints. Nothing here derives one from the other or limits
        /// their range.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_value
        {
            get { return _item_value; }
            set { _item_value = value; }
        }
        private int _item_status;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_status
        {
            get { return _item_status; }
            set { _item_status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }


    /// <summary>
    /// A message record with tags 1 to 10: ids and type as varints, three required strings, and an
    /// attached item reference with type, id and amount.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"message")]
    public class message : global::ProtoBuf.IExtensible
    {
        private long _message_sid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"message_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long message_sid
        {
            get { return _message_sid; }
            set { _message_sid = value; }
        }
        private int _message_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"message_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int message_type
        {
            get { return _message_type; }
            set { _message_type = value; }
        }
        private string _sender_access_id;
        /// <summary>
        /// Sender and receiver are strings rather than numeric ids. Each is length-prefixed, so its
        /// wire size grows with its UTF-8 length.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"sender_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string sender_access_id
        {
            get { return _sender_access_id; }
            set { _sender_access_id = value; }
        }
        private string _reciver_access_id;
        /// <summary>
        /// The field name is spelled as it stands. It is used only for schema output, so renaming
        /// the C# property leaves the wire form unchanged as long as tag 4 stays.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"reciver_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string reciver_access_id
        {
            get { return _reciver_access_id; }
            set { _reciver_access_id = value; }
        }
        private string _content;
        /// <summary>
        /// The body text at tag 5, written length-prefixed like the other strings. This class sets
        /// no size limit.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string content
        {
            get { return _content; }
            set { _content = value; }
        }
        private int _item_type;
        /// <summary>
        /// Tags 6 to 8 repeat the item triple from other contracts with their own numbering. Here
        /// item_type is an int and item_sid a long.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_type
        {
            get { return _item_type; }
            set { _item_type = value; }
        }
        private long _item_sid;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"item_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long item_sid
        {
            get { return _item_sid; }
            set { _item_sid = value; }
        }
        private int _item_amount;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"item_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_amount
        {
            get { return _item_amount; }
            set { _item_amount = value; }
        }
        private int _status;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        private long _create_date;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long create_date
        {
            get { return _create_date; }
            set { _create_date = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }


    /// <summary>
    /// The mission record. Tags 1 to 7 are required, including a nested UserReward; tags 8 and 9
    /// are optional, with a default of 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"mission")]
    public class mission : global::ProtoBuf.IExtensible
    {
        private int _mission_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mission_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_id
        {
            get { return _mission_id; }
            set { _mission_id = value; }
        }
        private string _mission_code;
        /// <summary>
        /// The mission has both an int id at tag 1 and a string code at tag 2. Both are required
        /// and always written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mission_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string mission_code
        {
            get { return _mission_code; }
            set { _mission_code = value; }
        }
        private int _mission_type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"mission_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_type
        {
            get { return _mission_type; }
            set { _mission_type = value; }
        }
        private int _mission_times;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"mission_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_times
        {
            get { return _mission_times; }
            set { _mission_times = value; }
        }
        private int _reach_times;
        /// <summary>
        /// Both counters are plain ints. The class does not compare reach_times with mission_times
        /// or cap either one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"reach_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reach_times
        {
            get { return _reach_times; }
            set { _reach_times = value; }
        }
        private global::Packet.UserReward _mission_reward;
        /// <summary>
        /// Nested message, written as key (6 &lt;&lt; 3) | 2 = 0x32, then the byte length of the
        /// encoded UserReward, then those bytes. On read, a UserReward instance is built from that
        /// slice.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"mission_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::Packet.UserReward mission_reward
        {
            get { return _mission_reward; }
            set { _mission_reward = value; }
        }
        private int _parent_mission;
        /// <summary>
        /// An int reference to another mission's number. Nothing here resolves or validates it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"parent_mission", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int parent_mission
        {
            get { return _parent_mission; }
            set { _parent_mission = value; }
        }
        private long _termination_time;
        /// <summary>
        /// Optional with DefaultValue 0, so the serializer skips the field when it is 0. A missing
        /// field on read leaves 0, which means a stored 0 and an absent field cannot be told apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"termination_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
        public long termination_time
        {
            get { return _termination_time; }
            set { _termination_time = value; }
        }
        private int _sequence;
        /// <summary>
        /// Same skip-on-default rule as termination_time. Unlike product.sequence, which is
        /// required, a sequence of 0 is not sent here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"sequence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }


    /// <summary>
    /// The shop product record with tags 1 to 15. Most fields are required ints and longs, price is
    /// a fixed-size float, and platform_type, identifier and limit_number are optional members that
    /// are skipped at their defaults.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"product")]
    public class product : global::ProtoBuf.IExtensible
    {
        private int _product_sid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"product_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int product_sid
        {
            get { return _product_sid; }
            set { _product_sid = value; }
        }
        private int _product_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"product_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int product_type
        {
            get { return _product_type; }
            set { _product_type = value; }
        }
        private int _item_type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_type
        {
            get { return _item_type; }
            set { _item_type = value; }
        }
        private int _item_code;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_code
        {
            get { return _item_code; }
            set { _item_code = value; }
        }
        private int _item_amount;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"item_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_amount
        {
            get { return _item_amount; }
            set { _item_amount = value; }
        }
        private int _currency;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int currency
        {
            get { return _currency; }
            set { _currency = value; }
        }
        private float _price;
        /// <summary>
        /// FixedSize float uses wire type 5: key (7 &lt;&lt; 3) | 5 = 0x3D, then exactly four
        /// little-endian bytes. So 0 and 9.99 both take five bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float price
        {
            get { return _price; }
            set { _price = value; }
        }
        private int _platform_type;
        /// <summary>
        /// Optional with a default of 0, so platform type 0 is not written. On read, its absence
        /// leaves 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"platform_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int platform_type
        {
            get { return _platform_type; }
            set { _platform_type = value; }
        }
        /// <summary>
        /// Starts as the empty string to match DefaultValue(""). An empty identifier is not
        /// written, and a missing one reads back as "" rather than null.
        /// </summary>
        private string _identifier = string.Empty;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"identifier", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }
        private long _start_date;
        /// <summary>
        /// The start and end are longs sent as varints. The class does not check that end_date is
        /// after start_date.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"start_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long start_date
        {
            get { return _start_date; }
            set { _start_date = value; }
        }
        private long _end_date;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long end_date
        {
            get { return _end_date; }
            set { _end_date = value; }
        }
        private int _belong;
        /// <summary>
        /// Tags 12, 13 and 15 are required, so belong, sequence and status are always sent, even at
        /// 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"belong", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int belong
        {
            get { return _belong; }
            set { _belong = value; }
        }
        private int _sequence;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"sequence", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }
        private int _limit_number;
        /// <summary>
        /// Optional with a default of 0, so a limit of 0 is omitted from the message and reads back
        /// as 0 when absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"limit_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int limit_number
        {
            get { return _limit_number; }
            set { _limit_number = value; }
        }
        private int _status;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
