/*
 * Carries a maintenance notice: an event code, a machine type, start and expiry times as 64-bit
 * values, and a website address. Unlike the other contracts here, every field is optional with a
 * declared default. When writing, protobuf-net leaves out any field equal to its default, and a
 * reader that finds a field missing keeps the default.
 */
using UnityEngine;

namespace Packet {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MaintenanceShutdow")]
    public partial class MaintenanceShutdow : global::ProtoBuf.IExtensible {
        private int _event_code;

        /// <summary>
        /// DefaultValue(0) pairs with IsRequired = false. An event_code of 0 writes no bytes at
        /// all, and a message with no tag 1 decodes to 0, so 0 cannot be told apart from absent.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"event_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int event_code {
            get { return _event_code; }
            set { _event_code = value; }
        }
        private int _machine_type;

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"machine_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int machine_type {
            get { return _machine_type; }
            set { _machine_type = value; }
        }
        private long _starting_date;

        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"starting_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long starting_date {
            get { return _starting_date; }
            set { _starting_date = value; }
        }
        private long _expiry_date;

        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"expiry_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long expiry_date {
            get { return _expiry_date; }
            set { _expiry_date = value; }
        }
        /// <summary>
        /// Initialised to string.Empty to match DefaultValue(""). An absent field therefore reads
        /// back as an empty string rather than null, and an empty address is skipped when writing.
        /// </summary>
        private string _website_address = string.Empty;

        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"website_address", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string website_address {
            get { return _website_address; }
            set { _website_address = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
