/*
 * Request and reply messages for listing missions and executing one, serialized with protobuf-net.
 * Each request's Send optionally subscribes a callback to its reply class's static resultEvent and
 * passes the request to SocketNetManager with the reply's PacketType; the reply's Exec then raises
 * that event for whoever is subscribed. The two Send methods subscribe differently: the list
 * callback is one-shot and removes itself, the execution callback stays subscribed. Reset on a
 * reply class drops every subscriber.
 */
using System;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionList")]
	public class MissionList : global::ProtoBuf.IExtensible
	{
		private int _mission_type;

		/// <summary>
		/// Required field 1; TwosComplement encodes the int as a standard varint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mission_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int mission_type
		{
		  get { return _mission_type; }
		  set { _mission_type = value;}
		}

        private global::ProtoBuf.IExtension extensionObject;

        public MissionList()
		{   
		}

		/// <summary>
		/// Unknown fields read from the wire are kept here, the store made only on request.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		 /// <summary>
        /// 发送
        /// </summary>
        /// <param name="resultEvent">返回事件</param>
        /// <param name="eventTimeout">超时事件</param>
        /// <param name="checkLogin">检查登录</param>
        public void Send(Action<MissionListRes> resultEvent = null, Action eventTimeout = null, bool checkLogin = false)
        {
            if (resultEvent != null)
            {
                // The handler takes itself off when the reply arrives, so those of earlier
                // requests do not pile up and run again on later replies.
                Action<MissionListRes> handler = null;
                // handler is declared before the lambda and assigned after, so the lambda can
                // refer to itself when it unsubscribes.
                handler = res => { MissionListRes.resultEvent -= handler; resultEvent(res); };
                MissionListRes.resultEvent += handler;
            }

            // The expected reply is fixed to PacketType.MissionListRes; eventTimeout and
            // checkLogin are handed through unchanged.
            MonoSingleton<SocketNetManager>.Instance.SendPacket(3017, this, PacketType.MissionListRes, eventTimeout, null, 10, null, checkLogin);
        }
	}


	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionListRes")]
	public class MissionListRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		/// <summary>
		/// Readonly with a getter-only property: protobuf-net fills this same list while reading,
		/// so it is never null and starts empty.
		/// </summary>
		private readonly global::System.Collections.Generic.List<mission> _mission = new global::System.Collections.Generic.List<mission>();

        /// <summary>
        /// 返回事件
        /// </summary>
        public static event Action<MissionListRes> resultEvent;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		/// <summary>
		/// Field 2 is repeated and optional: a reply with no missions leaves the list empty, not
		/// null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name=@"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<mission> mission
		{
			get { return _mission; }
		}

        private global::ProtoBuf.IExtension extensionObject;

        public MissionListRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		 /// <summary>
        /// 执行
        /// </summary>
        public void Exec()
        {
            if (resultEvent != null)
            {
                // Handlers run in subscription order; a MissionList handler removes itself during
                // this call, which does not stop the others in this call.
                resultEvent(this);
            }
        }

         /// <summary>
        /// 全部清除
        /// </summary>
        public static void Reset()
        {
            // Clears every subscriber, including one-shot handlers still waiting for a reply.
            resultEvent = null;
        }
	}


	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionExecution")]
	public class MissionExecution : global::ProtoBuf.IExtensible
	{
		private int _account_sid;
		private int _mission_id;

		/// <summary>
		/// Fields 1 and 2 are both required, so serializing writes both, zero included.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int account_sid
		{
		  get { return _account_sid; }
		  set { _account_sid = value;}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mission_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int mission_id
		{
		  get { return _mission_id; }
		  set { _mission_id = value;}
		}

        private global::ProtoBuf.IExtension extensionObject;

        public MissionExecution()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		 /// <summary>
        /// 发送
        /// </summary>
        /// <param name="resultEvent">返回事件</param>
        /// <param name="eventTimeout">超时事件</param>
        public void Send(Action<MissionExecutionRes> resultEvent = null, Action eventTimeout = null)
        {
            if (resultEvent != null)
            {
                // Unlike MissionList, the callback is not removed after the reply; removing first
                // only keeps an equal delegate from being added twice.
                MissionExecutionRes.resultEvent -= resultEvent;
                MissionExecutionRes.resultEvent += resultEvent;
            }

            // The last argument is true here, where MissionList passes its checkLogin, which
            // defaults to false.
            MonoSingleton<SocketNetManager>.Instance.SendPacket(3019, this, PacketType.MissionExecutionRes, eventTimeout, null, 10, null, true);
        }
	}


	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionExecutionRes")]
	public class MissionExecutionRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;
		private int _mission_id;

        /// <summary>
        /// 返回事件
        /// </summary>
        public static event Action<MissionExecutionRes> resultEvent;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

		/// <summary>
		/// A required int in field 2; since the execution callback stays subscribed, a handler can
		/// compare this with the id it sent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mission_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int mission_id
		{
		  get { return _mission_id; }
		  set { _mission_id = value;}
		}

        private global::ProtoBuf.IExtension extensionObject;

        public MissionExecutionRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		 /// <summary>
        /// 执行
        /// </summary>
        public void Exec()
        {
            if (resultEvent != null)
            {
                // Every subscriber left from earlier Send calls receives this reply.
                resultEvent(this);
            }
        }

         /// <summary>
        /// 全部清除
        /// </summary>
        public static void Reset()
        {
            // Drops all execution callbacks at once.
            resultEvent = null;
        }
	}
}
