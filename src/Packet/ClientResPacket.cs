/*
 * Declares the protobuf-net message contracts that the client serializes to the game server and
 * deserializes from it. Each class maps numbered wire tags to properties and keeps unknown fields
 * in an extension object so they survive a decode and re-encode. Most classes only carry data.
 * AskServerMaintenanceRequest.Send subscribes a caller's handler to the static resultEvent on
 * AskServerMaintenanceRespons and then hands the request to the SocketNetManager singleton, naming
 * that reply type. When the reply is decoded, its Exec runs and consumes the subscribed handlers.
 * UserLoginRes uses the same static-event scheme but keeps a persistent event alongside a one-shot
 * event, and Reset on either class clears the handlers that every caller shares.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using ProtoBuf;
using UnityEngine;

namespace Packet
{
	/// <summary>
	/// Login reply: a required status code, user record and attribute block, plus a repeated friend
	/// list. Its static events let any number of listeners react when Exec is called on a decoded
	/// instance.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserLoginRes")]
	public class UserLoginRes : global::ProtoBuf.IExtensible
	{
		 private int _status_code;
		 /// <summary>
		 /// Stays null on a new instance until the deserializer reads tag 2 into it.
		 /// </summary>
		 private UserData _user_data = null;
		 private AttributeUnit _attribute_data = null;
        /// <summary>
        /// Readonly with no setter, so protobuf-net adds decoded items to this existing list
        /// instead of replacing it. A fresh instance starts with an empty list, and each decode
        /// into that instance appends entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserFriend> _user_friend = new global::System.Collections.Generic.List<UserFriend>();

        /// <summary>
        /// 返回事件
        /// </summary>
        public static event Action<UserLoginRes> resultEvent;

        /// <summary>
        /// 返回事件仅一次
        /// </summary>      
        public static event Action<UserLoginRes> resultEventOnce;


		/// <summary>
		/// protobuf-net uses this parameterless constructor to create the instance before it fills
		/// the fields during a decode.
		/// </summary>
		public UserLoginRes()
		{   
		}

		/// <summary>
		/// Tag 1 as a plain varint (TwosComplement). Small non-negative codes take one or two
		/// bytes, but a negative int32 is sign-extended and always takes ten bytes on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		/// <summary>
		/// Tag 2 is a nested message, written with a length prefix in the Default format.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public UserData user_data
		{
		  get { return _user_data; }
		  set { _user_data = value;}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"attribute_data", DataFormat = global::ProtoBuf.DataFormat.Default)]	
		public AttributeUnit attribute_data
		{
		  get { return _attribute_data; }
		  set { _attribute_data = value;}
		}
		/// <summary>
		/// Tag 4 repeated and not marked required. A reply with no friends has no tag-4 bytes at
		/// all and decodes to an empty list.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name=@"user_friend", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserFriend> user_friend
		{
			get { return _user_friend; }
		}
      
        /// <summary>
        /// Holds the fields the deserializer could not match to a known tag, so they are written
        /// back unchanged if the object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// protobuf-net calls this through the interface. The shared helper creates the store only
		/// when createIfMissing is true and otherwise returns whatever is already in the field,
		/// which may be null.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
		/// <summary>
        /// 执行
        /// </summary>
        public void Exec()
		{
		    // Persistent handlers run before the one-shot ones. Because resultEventOnce is read
		    // only after they return, a one-shot handler added by a persistent handler during this
		    // call also fires in this same Exec.
		    if (resultEvent != null)
		    {
		        resultEvent(this);
		    }

		    if (resultEventOnce != null)
		    {
		        // If a one-shot handler throws, the next line is skipped and every one-shot
		        // subscription stays in place for the next Exec.
		        resultEventOnce(this);
		        // Cleared after the invocation, not before. A one-shot handler that re-subscribes
		        // itself while it runs is wiped here and will not see the next Exec.
		        resultEventOnce = null;
		    }
		}

		 /// <summary>
        /// 全部清除
        /// </summary>
        public static void Reset()
        {
            // Drops every subscriber of both events, including ones added by unrelated callers,
            // because the events are static.
            resultEvent = null;
            resultEventOnce = null;
        }

	}
	

	/// <summary>
	/// Request that asks the server about maintenance. Its only field is optional, and Send pairs
	/// it with the matching reply type.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskServerMaintenanceRequest")]
	public class AskServerMaintenanceRequest : global::ProtoBuf.IExtensible
	{
     /// <summary>
     /// Defaults to 0. With IsRequired false and DefaultValue(0), protobuf-net omits tag 1 when the
     /// value equals the default, so an untouched request serializes to zero bytes.
     /// </summary>
     private long _status_code = default(long);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
		public long status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskServerMaintenanceRequest()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
		 /// <summary>
        /// 发送
        /// </summary>
        /// <param name="resultEvent">返回事件</param>
        /// <param name="eventTimeout">超时事件</param>
        /// <param name="eventError">网络失败</param>
        public void Send(Action<AskServerMaintenanceRespons> resultEvent = null, Action eventTimeout = null, Action<SocketNetManager.SendError> eventError = null)
        {
            // The handler is removed and then added, so passing an equal delegate on repeated Send
            // calls leaves one copy subscribed. For example, two Sends with the same method group
            // before a reply arrive produce one callback, not two. Removing a delegate that is not
            // subscribed does nothing.
            if (resultEvent != null)
            {
                AskServerMaintenanceRespons.resultEvent -= resultEvent;
                AskServerMaintenanceRespons.resultEvent += resultEvent;
            }

            // The request is sent whether or not a handler was given. Only resultEvent is wired
            // here; the timeout and error callbacks go to the socket manager as they are, together
            // with the opcode 10003 and the reply type the manager should expect.
            MonoSingleton<SocketNetManager>.Instance.SendPacket(10003, this, PacketType.AskServerMaintenanceRespons, eventTimeout, null, 20, eventError, false);
        }
	}
	

	/// <summary>
	/// Reply to the maintenance query: an optional status code and a repeated list of shutdown
	/// entries. Exec hands the decoded reply to every handler subscribed through the request's
	/// Send.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskServerMaintenanceRespons")]
	public class AskServerMaintenanceRespons : global::ProtoBuf.IExtensible
	{
		
		  /// <summary>
		  /// Defaults to 0 and is optional, so a reply that omits tag 1 reads as 0.
		  /// </summary>
		  private int _status_code = default(int);
        /// <summary>
        /// Readonly and getter-only, so decoding appends to this list. An absent tag 2 leaves it
        /// empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MaintenanceShutdow> _maintenance_shutdow = new global::System.Collections.Generic.List<MaintenanceShutdow>();

        /// <summary>
        /// The event is static and shared across all instances. Its handlers are taken off when a
        /// reply arrives, so each runs for one reply only.
        /// </summary>
        public static event Action<AskServerMaintenanceRespons> resultEvent;

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		public int status_code
		{
			get { return _status_code; }
			set { _status_code = value; }
		}
		[global::ProtoBuf.ProtoMember(2, Name=@"maintenance_shutdow", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MaintenanceShutdow> maintenance_shutdow
		{
			get { return _maintenance_shutdow; }
		}
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskServerMaintenanceRespons()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
   
		 /// <summary>
        /// 执行
        /// </summary>
        public void Exec()
        {
            // Takes the current handlers and clears the static field before calling them. A
            // handler that calls Send again from inside its callback therefore subscribes for the
            // next reply rather than being erased. If a handler throws, the whole batch is already
            // unsubscribed.
            Action<AskServerMaintenanceRespons> handlers = resultEvent;
            resultEvent = null;
            if (handlers != null)
            {
                // Invokes the multicast snapshot in subscription order. Handlers added by
                // AskServerMaintenanceRequest.Send after the snapshot are not part of this call.
                handlers(this);
            }
        }

         /// <summary>
        /// 全部清除
        /// </summary>
        public static void Reset()
        {
            // Drops all pending handlers. Replies that arrive afterwards reach no one until Send
            // subscribes again.
            resultEvent = null;
        }
	}
	

	/// <summary>
	/// Account record with eleven required fields on tags 1 through 11. The strings are null until
	/// they are set or decoded.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AccountData")]
	public class AccountData : global::ProtoBuf.IExtensible
	{
		 /// <summary>
		 /// The int fields in this class use varint encoding, so they cost one to five bytes when
		 /// non-negative.
		 /// </summary>
		 private int _account_sid;
		 private string _account_id;
		 private int _bind_type;
		 private string _bind_access_id;
		 private string _bind_access_token;
		 private string _bind_info;
		 private string _bind_country;
		 private string _email;
		 private int _create_game_sid;
		 private int _create_device_sid;
        /// <summary>
        /// Tag 11 is a 64-bit varint. Non-negative values take up to ten bytes, and the value is
        /// stored exactly as received, with no unit conversion here.
        /// </summary>
        private long _create_date;

		public AccountData()
		{   
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
		  get { return _account_sid; }
		  set { _account_sid = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string account_id
		{
		  get { return _account_id; }
		  set { _account_id = value;}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bind_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bind_type
		{
		  get { return _bind_type; }
		  set { _bind_type = value;}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"bind_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bind_access_id
		{
		  get { return _bind_access_id; }
		  set { _bind_access_id = value;}
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"bind_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bind_access_token
		{
		  get { return _bind_access_token; }
		  set { _bind_access_token = value;}
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"bind_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bind_info
		{
		  get { return _bind_info; }
		  set { _bind_info = value;}
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"bind_country", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bind_country
		{
		  get { return _bind_country; }
		  set { _bind_country = value;}
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"email", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string email
		{
		  get { return _email; }
		  set { _email = value;}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"create_game_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int create_game_sid
		{
		  get { return _create_game_sid; }
		  set { _create_game_sid = value;}
		}

		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"create_device_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int create_device_sid
		{
		  get { return _create_device_sid; }
		  set { _create_device_sid = value;}
		}

		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long create_date
		{
		  get { return _create_date; }
		  set { _create_date = value;}
		}
    
        private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}


	/// <summary>
	/// Request carrying a single required tutorial phase on tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdvanceTutorialProgressReq")]
	public class AdvanceTutorialProgressReq : global::ProtoBuf.IExtensible
	{
		
		private int _tutorial_phase;


		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tutorial_phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int tutorial_phase
		{
		  get { return _tutorial_phase; }
		  set { _tutorial_phase = value;}
		}
    
        private global::ProtoBuf.IExtension extensionObject;

        public AdvanceTutorialProgressReq()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    }
	

	/// <summary>
	/// Reply to the tutorial request: a status code on tag 1 and the resulting phase on tag 2, both
	/// required varints.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AdvanceTutorialProgressRes")]
	public class AdvanceTutorialProgressRes : global::ProtoBuf.IExtensible
	{
		
		  private int _status_code;
		 private int _new_tutorial_phase;

		public AdvanceTutorialProgressRes()
		{   
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"new_tutorial_phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int new_tutorial_phase
		{
		  get { return _new_tutorial_phase; }
		  set { _new_tutorial_phase = value;}
		}
    
        private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

     
	}


	/// <summary>
	/// Sends a 64-bit user id together with a repeated friend list. Friends the caller adds to
	/// user_friend before serializing are written as repeated tag-2 entries.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AppendFriends")]
	public class AppendFriends : global::ProtoBuf.IExtensible
	{
        private long _user_id;
        /// <summary>
        /// Readonly list exposed without a setter. Callers fill it in place, and a decode appends
        /// to whatever is already in it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserFriend> _user_friend = new global::System.Collections.Generic.List<UserFriend>();
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long user_id
		{
		  get { return _user_id; }
		  set { _user_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, Name=@"user_friend", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserFriend> user_friend
		{
			get { return _user_friend; }
		}
    
        private global::ProtoBuf.IExtension extensionObject;

        public AppendFriends()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
	

	/// <summary>
	/// Reply to AppendFriends that carries only a required status code.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AppendFriendsRes")]
	public class AppendFriendsRes : global::ProtoBuf.IExtensible
	{
		
		private int _status_code;
    
        private global::ProtoBuf.IExtension extensionObject;

        public AppendFriendsRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

     
	}
	

	/// <summary>
	/// Prize query: a required access-id string on tag 1 and a message type on tag 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskLeaderboardPrizeReq")]
	public class AskLeaderboardPrizeReq : global::ProtoBuf.IExtensible
	{
		
		 private string _user_access_id;
		 private int _message_type;
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskLeaderboardPrizeReq()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
		  get { return _user_access_id; }
		  set { _user_access_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"message_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int message_type
		{
		  get { return _message_type; }
		  set { _message_type = value;}
		}
    }
	

	/// <summary>
	/// Prize reply: a status code and a repeated prize list that decodes to an empty list when tag
	/// 2 is absent.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskLeaderboardPrizeRes")]
	public class AskLeaderboardPrizeRes : global::ProtoBuf.IExtensible
	{
		
		 private int _status_code;
        /// <summary>
        /// Readonly, so a repeat decode into the same instance appends to the earlier entries
        /// instead of replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeaderboardPrize> _leaderboard_prizes = new global::System.Collections.Generic.List<LeaderboardPrize>();

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		[global::ProtoBuf.ProtoMember(2, Name=@"leaderboard_prizes", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<LeaderboardPrize> leaderboard_prizes
		{
			get { return _leaderboard_prizes; }
		}
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskLeaderboardPrizeRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
	}
	

	/// <summary>
	/// Uses the same tags and field types as AskLeaderboardPrizeReq, so equal values serialize to
	/// identical bytes. The payload alone cannot tell the two types apart.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskLeaderboardPrizeSetting")]
	public class AskLeaderboardPrizeSetting : global::ProtoBuf.IExtensible
	{
		
		 private string _user_access_id;
		 private int _message_type;
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskLeaderboardPrizeSetting()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
		  get { return _user_access_id; }
		  set { _user_access_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"message_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int message_type
		{
		  get { return _message_type; }
		  set { _message_type = value;}
		}
    }
	

	/// <summary>
	/// Ranking query with four required fields: access id, request type, and start and end indexes
	/// on tags 3 and 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskLeaderboardRanking")]
	public class AskLeaderboardRanking : global::ProtoBuf.IExtensible
	{
		
		 private string _user_access_id;
		 private int _request_type;
		 /// <summary>
		 /// Each index is a 32-bit varint, so a negative value costs ten bytes on the wire.
		 /// </summary>
		 private int _start_index;
		 private int _end_index;
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskLeaderboardRanking()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
		  get { return _user_access_id; }
		  set { _user_access_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"request_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int request_type
		{
		  get { return _request_type; }
		  set { _request_type = value;}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"start_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int start_index
		{
		  get { return _start_index; }
		  set { _start_index = value;}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"end_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int end_index
		{
		  get { return _end_index; }
		  set { _end_index = value;}
		}
    }
	

	/// <summary>
	/// Tag layout identical to AskLeaderboardRanking, so the two produce the same bytes for the
	/// same values.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskLeaderboardRankingReq")]
	public class AskLeaderboardRankingReq : global::ProtoBuf.IExtensible
	{
		
		 private string _user_access_id;
		 private int _request_type;
		 private int _start_index;
		 private int _end_index;
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskLeaderboardRankingReq()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
		  get { return _user_access_id; }
		  set { _user_access_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"request_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int request_type
		{
		  get { return _request_type; }
		  set { _request_type = value;}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"start_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int start_index
		{
		  get { return _start_index; }
		  set { _start_index = value;}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"end_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int end_index
		{
		  get { return _end_index; }
		  set { _end_index = value;}
		}
    }
	

	/// <summary>
	/// Ranking reply: status and leaderboard type as required varints, then two repeated lists of
	/// the same element type on tags 3 and 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskLeaderboardRankingRes")]
	public class AskLeaderboardRankingRes : global::ProtoBuf.IExtensible
	{
		
		 private int _status_code;
		 private int _leaderboard_type;
        /// <summary>
        /// Receives tag-3 entries. Readonly, so it is filled in place during a decode.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Leaderboard> _leaderboard = new global::System.Collections.Generic.List<Leaderboard>();
        /// <summary>
        /// Receives tag-4 entries. It is kept apart from _leaderboard only by tag number, since
        /// both lists hold Leaderboard items.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Leaderboard> _user_leaderboard = new global::System.Collections.Generic.List<Leaderboard>();
    
        private global::ProtoBuf.IExtension extensionObject;

        public AskLeaderboardRankingRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"leaderboard_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int leaderboard_type
		{
		  get { return _leaderboard_type; }
		  set { _leaderboard_type = value;}
		}
		[global::ProtoBuf.ProtoMember(3, Name=@"leaderboard", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<Leaderboard> leaderboard
		{
			get { return _leaderboard; }
		}
		[global::ProtoBuf.ProtoMember(4, Name=@"user_leaderboard", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<Leaderboard> user_leaderboard
		{
			get { return _user_leaderboard; }
		}
	}
	

	/// <summary>
	/// Carries one required 32-bit room id on tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskQuickBattleTeam")]
	public class AskQuickBattleTeam : global::ProtoBuf.IExtensible
	{
		
		private int _room_id;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int room_id
		{
		  get { return _room_id; }
		  set { _room_id = value;}
		}
		private global::ProtoBuf.IExtension extensionObject;
		public AskQuickBattleTeam()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
    }

	/// <summary>
	/// Carries one required user id on tag 1, declared as a 32-bit int here, unlike the 64-bit
	/// user_id in AppendFriends.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskQuickRankTariffListReq")]
	public class AskQuickRankTariffListReq : global::ProtoBuf.IExtensible
    {
        private int _user_id;
        private global::ProtoBuf.IExtension extensionObject;

        public AskQuickRankTariffListReq()
		{
        }
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int user_id
		{
          get { return _user_id; }
          set { _user_id = value;}
        }
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}


	/// <summary>
	/// Request for a server path: a 64-bit version code on tag 1 and an image type on tag 2, both
	/// required.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskServerPathRequest")]
	public class AskServerPathRequest : global::ProtoBuf.IExtensible
	{
		 private long _version_code;
		 private int _image_type;

        public AskServerPathRequest()
		{   
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"version_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long version_code
		{
		  get { return _version_code; }
		  set { _version_code = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"image_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int image_type
		{
		  get { return _image_type; }
		  set { _image_type = value;}
		}
    
        private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
	

	/// <summary>
	/// Server path reply: status, a 64-bit version number, a host string, a port and a node path on
	/// tags 1 through 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskServerPathRespons")]
	public class AskServerPathRespons : global::ProtoBuf.IExtensible
	{
		
		 private int _status_code;
		 private long _version_number;
		 /// <summary>
		 /// Null until it is decoded or set, because no default is assigned.
		 /// </summary>
		 private string _path_host;
		 /// <summary>
		 /// A plain int with no range check here, so any 32-bit value received is kept as it is.
		 /// </summary>
		 private int _path_port;
		 private int _node_path;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"version_number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long version_number
		{
		  get { return _version_number; }
		  set { _version_number = value;}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"path_host", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string path_host
		{
		  get { return _path_host; }
		  set { _path_host = value;}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"path_port", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int path_port
		{
		  get { return _path_port; }
		  set { _path_port = value;}
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"node_path", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int node_path
		{
		  get { return _node_path; }
		  set { _node_path = value;}
		}
		private global::ProtoBuf.IExtension extensionObject;
		
		public AskServerPathRespons()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
    }
	

	/// <summary>
	/// Carries one required 32-bit user id on tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskSingleStageListReq")]
	public class AskSingleStageListReq : global::ProtoBuf.IExtensible
	{
		private int _user_id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int user_id
		{
		  get { return _user_id; }
		  set { _user_id = value;}
		}
    
        private global::ProtoBuf.IExtension extensionObject;
		
		public AskSingleStageListReq()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
    }

	/// <summary>
	/// Stage clearance report: required stage id, room id and score on tags 1 to 3, plus the items
	/// used as a repeated tag 4.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskSingleStageRewardClearance")]
	public class AskSingleStageRewardClearance : global::ProtoBuf.IExtensible
	{
		 private int _stage_id;
		 private int _room_id;
		 private int _stage_score;
        /// <summary>
        /// Readonly list that callers fill before sending. If it is left empty, no tag-4 bytes are
        /// written.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserItem> _use_item_data = new global::System.Collections.Generic.List<UserItem>();
	
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int stage_id
		{
		  get { return _stage_id; }
		  set { _stage_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int room_id
		{
		  get { return _room_id; }
		  set { _room_id = value;}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"stage_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int stage_score
		{
		  get { return _stage_score; }
		  set { _stage_score = value;}
		}
		[global::ProtoBuf.ProtoMember(4, Name=@"use_item_data", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UserItem> use_item_data
		{
			get { return _use_item_data; }
		}

		private global::ProtoBuf.IExtension extensionObject;
        public AskSingleStageRewardClearance()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
	

	/// <summary>
	/// Carries one required stage id on tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AskSingleStageRewardList")]
	public class AskSingleStageRewardList : global::ProtoBuf.IExtensible
	{
		 private int _stage_id;
        private ProtoBuf.IExtension extensionObject;

        public AskSingleStageRewardList()
		{   
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int stage_id
		{
		  get { return _stage_id; }
		  set { _stage_id = value;}
		}
		
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	


	/// <summary>
	/// Attack message: a 64-bit room id on tag 1 and an attack value on tag 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Attack")]
	public class Attack : global::ProtoBuf.IExtensible
	{
		
		  /// <summary>
		  /// 64-bit here, while AskQuickBattleTeam and AskSingleStageRewardClearance declare their
		  /// room id as 32-bit int.
		  /// </summary>
		  private long _room_id;
		 private int _attack;
    
        private global::ProtoBuf.IExtension extensionObject;
		
		public Attack()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long room_id
		{
		  get { return _room_id; }
		  set { _room_id = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"attack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int attack
		{
		  get { return _attack; }
		  set { _attack = value;}
		}
	}
	

	/// <summary>
	/// Reply to Attack that carries only a required status code on tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AttackRes")]
	public class AttackRes : global::ProtoBuf.IExtensible
	{
		
		  private int _status_code;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}
		private global::ProtoBuf.IExtension extensionObject;
		
		public AttackRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	
    }
}
