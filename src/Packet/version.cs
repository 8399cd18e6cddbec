/*
 * Declares protobuf-net message contracts, one class per message, that are encoded to and decoded
 * from the protobuf wire format by field number rather than by property name. Requests and
 * responses pair up by name. Several batch messages carry repeated child messages so that one
 * round trip can cover many entries, such as FarmingHarvestRequest holding FarmingReq items and
 * GashaponResponses holding GashaponRes items. Apart from property storage, the only behavior is
 * the static resultEvent on FarmingFieldUnlockResponses, which Exec raises for a decoded response
 * and Reset clears. Each class also keeps unrecognized fields in its extension object, so they
 * survive a decode followed by a re-encode.
 */
namespace Packet
{
  using global::System;
  using global::System.Collections;
  using global::System.Collections.Generic;
  using global::System.ComponentModel;
  using global::System.Threading;
  using global::ProtoBuf;
  using Object = global::System.Object;

  /// <summary>
  /// The wire shape is a single varint at field 1. For example, echo_times = 300 encodes as 08 AC
  /// 02. The key byte 0x08 is (1 &lt;&lt; 3) | 0, meaning field 1 with the varint wire type, and
  /// 300 follows in base-128 groups with the low seven bits first. Because the member is required,
  /// a value of 0 is still written, as 08 00, rather than being left out.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EchoRequest")]
  public class EchoRequest : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The public parameterless constructor lets protobuf-net create an instance before it fills
    /// the properties. Fields keep their C# defaults until set: 0 for numbers and null for
    /// references.
    /// </summary>
    public EchoRequest() {}
    
    private long _echo_times;
    /// <summary>
    /// The number 1 in ProtoMember is what identifies echo_times on the wire. Renumbering it, or
    /// changing its wire type, breaks decoding against any peer that still uses the old layout. The
    /// property name and the Name text do not affect the bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"echo_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long echo_times
    {
      get { return _echo_times; }
      set { _echo_times = value; }
    }
    /// <summary>
    /// extensionObject starts null. GetExtensionObject passes it by ref to
    /// Extensible.GetExtensionObject, which creates and stores a container only when
    /// createIfMissing is true. protobuf-net uses it to hold fields whose numbers this class does
    /// not declare, so those fields are written back out instead of being dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Six int members sit at fields 1 to 6, and all are required, so each is encoded even when zero.
  /// TwosComplement sign-extends a negative value to 64 bits before varint encoding, so -1 takes
  /// ten bytes after its key, while values 0 to 127 take one.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingFieldUnlockRequest")]
  public class FarmingFieldUnlockRequest : global::ProtoBuf.IExtensible
  {
    public FarmingFieldUnlockRequest() {}
    
    private int _user_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private int _field_code;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"field_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int field_code
    {
      get { return _field_code; }
      set { _field_code = value; }
    }
    private int _fruit_status;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fruit_status
    {
      get { return _fruit_status; }
      set { _fruit_status = value; }
    }
    private int _currency_type;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"currency_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int currency_type
    {
      get { return _currency_type; }
      set { _currency_type = value; }
    }
    private int _pay_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"pay_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pay_id
    {
      get { return _pay_id; }
      set { _pay_id = value; }
    }
    private int _pay_amount;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"pay_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pay_amount
    {
      get { return _pay_amount; }
      set { _pay_amount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Besides its four wire fields, this response type carries a static event. That event is not a
  /// ProtoMember, so serialization neither writes it nor changes it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingFieldUnlockResponses")]
  public class FarmingFieldUnlockResponses : global::ProtoBuf.IExtensible
  {
    public FarmingFieldUnlockResponses() {}
    
    /// <summary>
    /// There is one delegate list for the whole type rather than one per instance. A handler added
    /// here receives each instance passed through Exec until Reset clears it. The handler's target
    /// object stays referenced until then.
    /// </summary>
    public static event Action<FarmingFieldUnlockResponses> resultEvent;

    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _tree_number;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"tree_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tree_number
    {
      get { return _tree_number; }
      set { _tree_number = value; }
    }
    /// <summary>
    /// target_date is long while tree_number and tree_type are int. All three use the same varint
    /// wire type, so the difference shows only in the C# range each can hold.
    /// </summary>
    private long _target_date;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"target_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long target_date
    {
      get { return _target_date; }
      set { _target_date = value; }
    }
    private int _tree_type;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"tree_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tree_type
    {
      get { return _tree_type; }
      set { _tree_type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Passes this response to the current subscribers of resultEvent, in the order they were
    /// added. With no subscribers, nothing happens. status_code is not inspected here, so handlers
    /// receive failing and successful responses alike. An exception thrown by one handler stops the
    /// remaining handlers and propagates to the caller of Exec.
    /// </summary>
    public void Exec()
    {
      if (resultEvent != null)
      {
        resultEvent(this);
      }
    }

    /// <summary>
    /// Assigning null removes all subscribers at once, including ones added elsewhere. Code that
    /// wants later results must subscribe again after this. Calling Reset when nothing is
    /// subscribed has no effect.
    /// </summary>
    public static void Reset()
    {
      resultEvent = null;
    }
  }
  
  /// <summary>
  /// Pairs one user_sid with a batch of FarmingReq entries, so several fields can be sent in one
  /// request.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingHarvestRequest")]
  public class FarmingHarvestRequest : global::ProtoBuf.IExtensible
  {
    public FarmingHarvestRequest() {}
    
    private int _user_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    /// <summary>
    /// The list is readonly, created with the object and exposed by a getter only. protobuf-net
    /// therefore fills it by adding decoded items to the existing list, so it is empty rather than
    /// null when no items arrive. Decoding into an instance that already holds items appends to
    /// them. Each element is written as its own length-delimited field 2, in list order, and an
    /// empty list writes no bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Packet.FarmingReq> _farming_request = new global::System.Collections.Generic.List<Packet.FarmingReq>();
    [global::ProtoBuf.ProtoMember(2, Name=@"farming_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.FarmingReq> farming_request
    {
      get { return _farming_request; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingHarvestResponses")]
  public class FarmingHarvestResponses : global::ProtoBuf.IExtensible
  {
    public FarmingHarvestResponses() {}
    
    /// <summary>
    /// Each FarmingRes carries its own field_code, so an entry can be matched to a request by that
    /// value rather than by list position.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Packet.FarmingRes> _farming_responses = new global::System.Collections.Generic.List<Packet.FarmingRes>();
    [global::ProtoBuf.ProtoMember(1, Name=@"farming_responses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.FarmingRes> farming_responses
    {
      get { return _farming_responses; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// When nested in FarmingHarvestRequest, each item is written as key 0x12, which is (2 &lt;&lt;
  /// 3) | 2, then its byte length, then its own fields. For example, field_code 1, fruit_status 0
  /// and end_date 0 give the inner bytes 08 01 10 00 18 00, which are six bytes, so the full entry
  /// is 12 06 08 01 10 00 18 00.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingReq")]
  public class FarmingReq : global::ProtoBuf.IExtensible
  {
    public FarmingReq() {}
    
    private int _field_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"field_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int field_code
    {
      get { return _field_code; }
      set { _field_code = value; }
    }
    private int _fruit_status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"fruit_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fruit_status
    {
      get { return _fruit_status; }
      set { _fruit_status = value; }
    }
    private long _end_date;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long end_date
    {
      get { return _end_date; }
      set { _end_date = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries a status, the field code, a next end value, and a nested AttributeUnit at field 4. The
  /// AttributeUnit is written as a length-delimited submessage with key byte 0x22.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FarmingRes")]
  public class FarmingRes : global::ProtoBuf.IExtensible
  {
    public FarmingRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _field_code;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"field_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int field_code
    {
      get { return _field_code; }
      set { _field_code = value; }
    }
    private long _next_end_date;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"next_end_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long next_end_date
    {
      get { return _next_end_date; }
      set { _next_end_date = value; }
    }
    /// <summary>
    /// attribute_data is null on a new instance and is set only when field 4 is decoded. Code that
    /// reads it after a decode should allow for null if the sender left the field out.
    /// </summary>
    private Packet.AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Packet.AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// The wire shape is a single long at field 1, which is identical to GameStart. Bytes of one
  /// decode without error as the other, so the type chosen at decode time decides which message is
  /// meant. For example, room_id 5 encodes as 08 05 in both.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FightingValue")]
  public class FightingValue : global::ProtoBuf.IExtensible
  {
    public FightingValue() {}
    
    private long _room_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
  /// Holds four int values, split into plain and _mate variants, plus a repeated bead_status list.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FightingValueRes")]
  public class FightingValueRes : global::ProtoBuf.IExtensible
  {
    public FightingValueRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _health_point;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"health_point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int health_point
    {
      get { return _health_point; }
      set { _health_point = value; }
    }
    private int _action_value;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"action_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int action_value
    {
      get { return _action_value; }
      set { _action_value = value; }
    }
    private int _health_point_mate;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"health_point_mate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int health_point_mate
    {
      get { return _health_point_mate; }
      set { _health_point_mate = value; }
    }
    private int _action_value_mate;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"action_value_mate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int action_value_mate
    {
      get { return _action_value_mate; }
      set { _action_value_mate = value; }
    }
    /// <summary>
    /// The list is not marked IsPacked, so each entry is written with its own key 0x30, which is (6
    /// &lt;&lt; 3) | 0, followed by its varint. For example, [1, 2, 3] encodes as 30 01 30 02 30
    /// 03, which is six bytes. An empty list adds nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _bead_status = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(6, Name=@"bead_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> bead_status
    {
      get { return _bead_status; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Sends a user_sid together with a batch of UserFriend entries at field 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendInvitedClaimRewardRequest")]
  public class FriendInvitedClaimRewardRequest : global::ProtoBuf.IExtensible
  {
    public FriendInvitedClaimRewardRequest() {}
    
    private int _user_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private readonly global::System.Collections.Generic.List<Packet.UserFriend> _friend_data = new global::System.Collections.Generic.List<Packet.UserFriend>();
    [global::ProtoBuf.ProtoMember(2, Name=@"friend_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.UserFriend> friend_data
    {
      get { return _friend_data; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Returns a status, a UserFriend batch and a nested AttributeUnit. Their wire positions are
  /// fixed by fields 1, 2 and 3, not by the order of declaration.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendInvitedClaimRewardResponses")]
  public class FriendInvitedClaimRewardResponses : global::ProtoBuf.IExtensible
  {
    public FriendInvitedClaimRewardResponses() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<Packet.UserFriend> _friend_data = new global::System.Collections.Generic.List<Packet.UserFriend>();
    [global::ProtoBuf.ProtoMember(2, Name=@"friend_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.UserFriend> friend_data
    {
      get { return _friend_data; }
    }

    private Packet.AttributeUnit _attribute_data;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Packet.AttributeUnit attribute_data
    {
      get { return _attribute_data; }
      set { _attribute_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// The only member is a required string at field 1, written as key 0x0A, a length, then UTF-8
  /// bytes. For example, "abc" encodes as 0A 03 61 62 63.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendList")]
  public class FriendList : global::ProtoBuf.IExtensible
  {
    public FriendList() {}
    
    private string _user_access_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string user_access_id
    {
      get { return _user_access_id; }
      set { _user_access_id = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Returns a status_code and a UserFriend list at field 2. The list is filled by appending on
  /// decode.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendListRes")]
  public class FriendListRes : global::ProtoBuf.IExtensible
  {
    public FriendListRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<Packet.UserFriend> _user_friend = new global::System.Collections.Generic.List<Packet.UserFriend>();
    [global::ProtoBuf.ProtoMember(2, Name=@"user_friend", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.UserFriend> user_friend
    {
      get { return _user_friend; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// This class has the same members as GashaponRequest, but game_channel_id takes field 1, which
  /// moves user_sid to 2, gashapon_status to 3 and the list to 4. The two classes are therefore not
  /// interchangeable on the wire: a GashaponRequest's user_sid would land in game_channel_id here.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameGashaponRequest")]
  public class GameGashaponRequest : global::ProtoBuf.IExtensible
  {
    public GameGashaponRequest() {}
    
    private long _game_channel_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"game_channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long game_channel_id
    {
      get { return _game_channel_id; }
      set { _game_channel_id = value; }
    }
    /// <summary>
    /// user_sid is long here but int in GashaponReq. Both are two's-complement varints, so values
    /// within int range encode to identical bytes.
    /// </summary>
    private long _user_sid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private int _gashapon_status;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"gashapon_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gashapon_status
    {
      get { return _gashapon_status; }
      set { _gashapon_status = value; }
    }
    /// <summary>
    /// Each GashaponReq item repeats its own user_sid alongside coin_type and coin_value. The
    /// item's value is separate from this message's own user_sid and is not checked against it
    /// here.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Packet.GashaponReq> _gashapon_request = new global::System.Collections.Generic.List<Packet.GashaponReq>();
    [global::ProtoBuf.ProtoMember(4, Name=@"gashapon_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.GashaponReq> gashapon_request
    {
      get { return _gashapon_request; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// room_id at field 1 is the only content, so a GameStart of room 5 is the two bytes 08 05.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameStart")]
  public class GameStart : global::ProtoBuf.IExtensible
  {
    public GameStart() {}
    
    private long _room_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
  /// random_value is a plain int copied from the wire. Nothing in this class produces or checks it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GameStartRes")]
  public class GameStartRes : global::ProtoBuf.IExtensible
  {
    public GameStartRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private int _random_value;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"random_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int random_value
    {
      get { return _random_value; }
      set { _random_value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Twelve required members use fields 1 to 12. Numbers up to 15 keep each key to one byte. For
  /// example, pet_code_three at field 12 with the length-delimited wire type gets key 0x62, which
  /// is (12 &lt;&lt; 3) | 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponMachine")]
  public class GashaponMachine : global::ProtoBuf.IExtensible
  {
    public GashaponMachine() {}
    
    private int _machine_type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"machine_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_type
    {
      get { return _machine_type; }
      set { _machine_type = value; }
    }
    private string _machine_name;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"machine_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string machine_name
    {
      get { return _machine_name; }
      set { _machine_name = value; }
    }
    private int _machine_code;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"machine_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_code
    {
      get { return _machine_code; }
      set { _machine_code = value; }
    }
    private int _machine_currency;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"machine_currency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_currency
    {
      get { return _machine_currency; }
      set { _machine_currency = value; }
    }
    private int _machine_pay_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"machine_pay_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_pay_id
    {
      get { return _machine_pay_id; }
      set { _machine_pay_id = value; }
    }
    private int _machine_pay_amount;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"machine_pay_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int machine_pay_amount
    {
      get { return _machine_pay_amount; }
      set { _machine_pay_amount = value; }
    }
    private int _banner_id;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"banner_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int banner_id
    {
      get { return _banner_id; }
      set { _banner_id = value; }
    }
    /// <summary>
    /// starting_date and expiry_date are independent longs. Nothing here requires one to precede
    /// the other, so any ordering check belongs to the code that uses them.
    /// </summary>
    private long _starting_date;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"starting_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long starting_date
    {
      get { return _starting_date; }
      set { _starting_date = value; }
    }
    private long _expiry_date;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"expiry_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long expiry_date
    {
      get { return _expiry_date; }
      set { _expiry_date = value; }
    }
    /// <summary>
    /// The three pet codes are separate string fields rather than a list, so a machine carries
    /// exactly three slots. An empty slot has to be represented by some string value.
    /// </summary>
    private string _pet_code_one;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"pet_code_one", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pet_code_one
    {
      get { return _pet_code_one; }
      set { _pet_code_one = value; }
    }
    private string _pet_code_two;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"pet_code_two", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pet_code_two
    {
      get { return _pet_code_two; }
      set { _pet_code_two = value; }
    }
    private string _pet_code_three;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"pet_code_three", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string pet_code_three
    {
      get { return _pet_code_three; }
      set { _pet_code_three = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// This class declares no members, so a fresh instance serializes to zero bytes. An empty payload
  /// still decodes into a new instance, and any fields that do arrive are kept in the extension
  /// object.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponMachineListReq")]
  public class GashaponMachineListReq : global::ProtoBuf.IExtensible
  {
    public GashaponMachineListReq() {}
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Returns a status_code and a list of GashaponMachine entries at field 2, appended in wire order
  /// on decode.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponMachineListRes")]
  public class GashaponMachineListRes : global::ProtoBuf.IExtensible
  {
    public GashaponMachineListRes() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<Packet.GashaponMachine> _gashapon_machine = new global::System.Collections.Generic.List<Packet.GashaponMachine>();
    [global::ProtoBuf.ProtoMember(2, Name=@"gashapon_machine", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.GashaponMachine> gashapon_machine
    {
      get { return _gashapon_machine; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// user_sid is int here, unlike the long user_sid of the enclosing GashaponRequest and
  /// GameGashaponRequest.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponReq")]
  public class GashaponReq : global::ProtoBuf.IExtensible
  {
    public GashaponReq() {}
    
    private int _user_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private int _coin_type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"coin_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int coin_type
    {
      get { return _coin_type; }
      set { _coin_type = value; }
    }
    private int _coin_value;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"coin_value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int coin_value
    {
      get { return _coin_value; }
      set { _coin_value = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// user_sid takes field 1 and the GashaponReq list takes field 3. Compare this with
  /// GameGashaponRequest, where the same members sit one number higher.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponRequest")]
  public class GashaponRequest : global::ProtoBuf.IExtensible
  {
    public GashaponRequest() {}
    
    private long _user_sid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long user_sid
    {
      get { return _user_sid; }
      set { _user_sid = value; }
    }
    private int _gashapon_status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"gashapon_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gashapon_status
    {
      get { return _gashapon_status; }
      set { _gashapon_status = value; }
    }
    private readonly global::System.Collections.Generic.List<Packet.GashaponReq> _gashapon_request = new global::System.Collections.Generic.List<Packet.GashaponReq>();
    [global::ProtoBuf.ProtoMember(3, Name=@"gashapon_request", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.GashaponReq> gashapon_request
    {
      get { return _gashapon_request; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A single result entry. Besides four ints, it nests a UserPet at field 5 and a TransformUnit at
  /// field 6, each written as a length-delimited submessage.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponRes")]
  public class GashaponRes : global::ProtoBuf.IExtensible
  {
    public GashaponRes() {}
    
    private int _serial_number;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"serial_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int serial_number
    {
      get { return _serial_number; }
      set { _serial_number = value; }
    }
    private int _gashapon_status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"gashapon_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gashapon_status
    {
      get { return _gashapon_status; }
      set { _gashapon_status = value; }
    }
    private int _gashapon_code;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"gashapon_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gashapon_code
    {
      get { return _gashapon_code; }
      set { _gashapon_code = value; }
    }
    private int _gashapon_rarity;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"gashapon_rarity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gashapon_rarity
    {
      get { return _gashapon_rarity; }
      set { _gashapon_rarity = value; }
    }
    /// <summary>
    /// gashapon_pet and gashapon_transform are null on a new instance and are filled only if their
    /// fields are decoded.
    /// </summary>
    private Packet.UserPet _gashapon_pet;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"gashapon_pet", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Packet.UserPet gashapon_pet
    {
      get { return _gashapon_pet; }
      set { _gashapon_pet = value; }
    }
    private Packet.TransformUnit _gashapon_transform;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"gashapon_transform", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Packet.TransformUnit gashapon_transform
    {
      get { return _gashapon_transform; }
      set { _gashapon_transform = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Returns a status, a list of GashaponRes entries, and new_tutorial_phase at field 3.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GashaponResponses")]
  public class GashaponResponses : global::ProtoBuf.IExtensible
  {
    public GashaponResponses() {}
    
    private int _status_code;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status_code
    {
      get { return _status_code; }
      set { _status_code = value; }
    }
    private readonly global::System.Collections.Generic.List<Packet.GashaponRes> _gashapon_responses = new global::System.Collections.Generic.List<Packet.GashaponRes>();
    [global::ProtoBuf.ProtoMember(2, Name=@"gashapon_responses", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Packet.GashaponRes> gashapon_responses
    {
      get { return _gashapon_responses; }
    }
  
    /// <summary>
    /// new_tutorial_phase is declared after the list and numbered after it. protobuf-net writes
    /// members in field-number order, so its bytes come after all list entries. Decoders still
    /// accept fields in any order.
    /// </summary>
    private int _new_tutorial_phase;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"new_tutorial_phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int new_tutorial_phase
    {
      get { return _new_tutorial_phase; }
      set { _new_tutorial_phase = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
