/*
 * Request to start a quick battle. It holds a position given as latitude and longitude, a
 * distance, the player's name and sns_id, a battle rank, a ticket count and a nested team message.
 * All eight members are marked required, so each one is written on every serialization.
 */
namespace Packet {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QuickBattle")]
  public class QuickBattle : global::ProtoBuf.IExtensible
  {
    public QuickBattle() {}
    
    /// <summary>
    /// The tag numbers 1 to 3 and the DataFormat set on these three doubles fix their byte layout.
    /// The other side must declare the same numbers and formats to decode them.
    /// </summary>
    private double _latitude;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"latitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double latitude
    {
      get { return _latitude; }
      set { _latitude = value; }
    }
    private double _longitude;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"longitude", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double longitude
    {
      get { return _longitude; }
      set { _longitude = value; }
    }
    private double _distance;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"distance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double distance
    {
      get { return _distance; }
      set { _distance = value; }
    }
    /// <summary>
    /// player_name and sns_id have no initializer, so they stay null until set. Unlike the optional
    /// strings in ProductPurchase, they fall back to no empty-string default.
    /// </summary>
    private string _player_name;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"player_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string player_name
    {
      get { return _player_name; }
      set { _player_name = value; }
    }
    private string _sns_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"sns_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string sns_id
    {
      get { return _sns_id; }
      set { _sns_id = value; }
    }
    private int _battle_rank;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"battle_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_rank
    {
      get { return _battle_rank; }
      set { _battle_rank = value; }
    }
    /// <summary>
    /// battle_tickets is a plain int under tag 7. Nothing here keeps it non-negative.
    /// </summary>
    private int _battle_tickets;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"battle_tickets", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battle_tickets
    {
      get { return _battle_tickets; }
      set { _battle_tickets = value; }
    }
    /// <summary>
    /// team_data is a nested message written as a length-prefixed sub-message under tag 8. The
    /// reference starts null because the constructor does not create it, so the caller supplies it.
    /// </summary>
    private team _team_data;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"team_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public team team_data
    {
      get { return _team_data; }
      set { _team_data = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
