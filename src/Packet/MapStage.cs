/*
 * Holds one map stage record: a string ComposeKey, an account sid, a map id and score, a reward
 * status, a 64-bit create date, and a list of UserReward entries. protobuf-net writes the six
 * scalars as required fields at tags 1 to 6 and the list as repeated tag 7. Decoding fills the
 * list by appending to the read-only instance. Unmapped fields are retained in the extension
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Packet {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MapStage")]
    public partial class MapStage : global::ProtoBuf.IExtensible {
        /// <summary>
        /// A required string with no initializer, so it is null on a fresh instance until assigned
        /// or decoded.
        /// </summary>
        private string _ComposeKey;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"ComposeKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ComposeKey {
            get { return _ComposeKey; }
            set { _ComposeKey = value; }
        }
        private int _account_sid;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"account_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int account_sid {
            get { return _account_sid; }
            set { _account_sid = value; }
        }
        private int _map_id;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"map_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int map_id {
            get { return _map_id; }
            set { _map_id = value; }
        }
        private int _map_score;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"map_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int map_score {
            get { return _map_score; }
            set { _map_score = value; }
        }
        private int _reward_status;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"reward_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_status {
            get { return _reward_status; }
            set { _reward_status = value; }
        }
        /// <summary>
        /// A 64-bit varint, so it holds values beyond the 32-bit range of map_id and map_score.
        /// </summary>
        private long _create_date;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"create_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long create_date {
            get { return _create_date; }
            set { _create_date = value; }
        }
        /// <summary>
        /// Each element is written under its own tag-7 key in list order. An empty list adds
        /// nothing to the message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserReward> _user_reward = new global::System.Collections.Generic.List<UserReward>();
        [global::ProtoBuf.ProtoMember(7, Name = @"user_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<UserReward> user_reward {
            get { return _user_reward; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
