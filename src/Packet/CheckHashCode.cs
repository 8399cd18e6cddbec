/*
 * Request and reply messages for a hash-code check, serialized with protobuf-net. Send subscribes
 * an optional callback to the reply class's static resultEvent, then hands the request to
 * SocketNetManager; when the reply arrives, its Exec raises resultEvent for each subscriber. Reset
 * clears all subscribers at once.
 */
using System;

namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CheckHashCodeReq")]
	public class CheckHashCodeReq : global::ProtoBuf.IExtensible
	{
		private int _hash_code;

		/// <summary>
		/// Field 1, required; TwosComplement writes the int as a plain varint, so a negative value
		/// takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"hash_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int hash_code
		{
		  get { return _hash_code; }
		  set { _hash_code = value;}
		}

        private global::ProtoBuf.IExtension extensionObject;

        public CheckHashCodeReq()
		{   
		}

		/// <summary>
		/// Keeps fields the contract does not know, creating the store only when createIfMissing is
		/// set.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		 /// <summary>
        /// 发送
        /// </summary>
        /// <param name="responseID">返回封包</param>
        /// <param name="resultEvent">返回事件</param>
        /// <param name="eventError">网络失败</param>
        public void Send(PacketType responseID, Action<CheckHashCodeRes> resultEvent = null, Action<SocketNetManager.SendError> eventError = null)
        {
            if (resultEvent != null)
            {
                // Removing before adding keeps an equal delegate from being subscribed twice; it
                // stays on the event after the reply until removed or Reset.
                CheckHashCodeRes.resultEvent -= resultEvent;
                CheckHashCodeRes.resultEvent += resultEvent;
            }

            // Unlike the mission requests, the expected reply type comes from the caller's
            // responseID.
            MonoSingleton<SocketNetManager>.Instance.SendPacket(9101, this, responseID, null, null, 20, eventError, false);
        }
	}


	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CheckHashCodeRes")]
	public class CheckHashCodeRes : global::ProtoBuf.IExtensible
	{
		private int _status_code;

        /// <summary>
        /// 返回事件
        /// </summary>
        public static event Action<CheckHashCodeRes> resultEvent;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int status_code
		{
		  get { return _status_code; }
		  set { _status_code = value;}
		}

        private global::ProtoBuf.IExtension extensionObject;

        public CheckHashCodeRes()
		{   
		}

		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		 /// <summary>
        /// 执行
        /// </summary>
        public void Exec()
        {
            // With no subscribers the reply is dropped without error.
            if (resultEvent != null)
            {
                resultEvent(this);
            }
        }

         /// <summary>
        /// 全部清除
        /// </summary>
        public static void Reset()
        {
            resultEvent = null;
        }
	}
}
