/*
 * Carries a message header of five integers (status code, user sid, sum, begin and end), which
 * protobuf-net reads and writes by tag numbers 1 to 5. Every field is required and written as a
 * plain varint, so each goes on the wire even when it is zero, and a negative value costs ten
 * bytes. Unknown fields met while reading are kept in the extension object, so they survive being
 * written back.
 */
using System;

namespace Packet {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HeaderBase")]
    public partial class HeaderBase : global::ProtoBuf.IExtensible {
        private int _status_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code {
            get { return _status_code; }
            set { _status_code = value; }
        }
        private int _user_sid;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"user_sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int user_sid {
            get { return _user_sid; }
            set { _user_sid = value; }
        }
        private int _sum;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"sum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sum {
            get { return _sum; }
            set { _sum = value; }
        }
        private int _begin;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"begin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int begin {
            get { return _begin; }
            set { _begin = value; }
        }
        private int _end;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"end", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int end {
            get { return _end; }
            set { _end = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// protobuf-net calls this to store or fetch fields it does not map. With createIfMissing
        /// false it returns null until the first unknown field has been kept.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
