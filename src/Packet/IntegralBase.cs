/*
 * Holds a status code, a 64-bit game channel id, a user sid and a score as required varint fields
 * 1 to 4, which protobuf-net reads and writes through their tag numbers. Unknown fields found
 * while reading are parked in extensionObject and written out again on the next serialize.
 */
using UnityEngine;

namespace Packet {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"IntegralBase")]
    public partial class IntegralBase : global::ProtoBuf.IExtensible {
        private int _status_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code {
            get { return _status_code; }
            set { _status_code = value; }
        }
        /// <summary>
        /// A 64-bit varint, so a value such as 5,000,000,000 fits here but would not fit the int
        /// fields beside it.
        /// </summary>
        private long _game_channel_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"game_channel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long game_channel_id {
            get { return _game_channel_id; }
            set { _game_channel_id = value; }
        }
        private int _user_sid;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int user_sid {
            get { return _user_sid; }
            set { _user_sid = value; }
        }
        private int _score;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int score {
            get { return _score; }
            set { _score = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
