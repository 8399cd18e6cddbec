/*
 * Describes prize settings. LeaderboardPrizeSetting holds a cycle code, a minimum win count, a
 * rank section given by lower and upper bounds, and three reward/quantity pairs;
 * LeaderboardPrizeSettingRes returns a status code with a list of such settings. Both are
 * protobuf-net contracts keyed by tag number, and decoding appends to the read-only settings list.
 * Every scalar is required, so it is written even at its default, but cycle_code holds null until
 * it is set.
 */
using System.Collections.Generic;
using global::System;
using UnityEngine;

namespace Packet {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeaderboardPrizeSetting")]
    public partial class LeaderboardPrizeSetting : global::ProtoBuf.IExtensible {
        private string _cycle_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cycle_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string cycle_code {
            get { return _cycle_code; }
            set { _cycle_code = value; }
        }
        /// <summary>
        /// A varint at tag 2: a value of 0 encodes as key 0x10 followed by 0x00, two bytes, and it
        /// is still sent because the field is required.
        /// </summary>
        private int _least_win_times;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"least_win_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int least_win_times {
            get { return _least_win_times; }
            set { _least_win_times = value; }
        }
        private int _rank_section_lower;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"rank_section_lower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank_section_lower {
            get { return _rank_section_lower; }
            set { _rank_section_lower = value; }
        }
        private int _rank_section_upper;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"rank_section_upper", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank_section_upper {
            get { return _rank_section_upper; }
            set { _rank_section_upper = value; }
        }
        /// <summary>
        /// The three reward slots are fixed fields rather than a repeated list, so a setting names
        /// at most three rewards. Each reward id is paired with the quantity at the next tag.
        /// </summary>
        private int _reward_1;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"reward_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_1 {
            get { return _reward_1; }
            set { _reward_1 = value; }
        }
        private int _quantity_1;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"quantity_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int quantity_1 {
            get { return _quantity_1; }
            set { _quantity_1 = value; }
        }
        private int _reward_2;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"reward_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_2 {
            get { return _reward_2; }
            set { _reward_2 = value; }
        }
        private int _quantity_2;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"quantity_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int quantity_2 {
            get { return _quantity_2; }
            set { _quantity_2 = value; }
        }
        private int _reward_3;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"reward_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_3 {
            get { return _reward_3; }
            set { _reward_3 = value; }
        }
        private int _quantity_3;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"quantity_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int quantity_3 {
            get { return _quantity_3; }
            set { _quantity_3 = value; }
        }
        /// <summary>
        /// Keeps any fields this contract does not map, so extra tags in incoming bytes are written
        /// back unchanged when the object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LeaderboardPrizeSettingRes")]
    public partial class LeaderboardPrizeSettingRes : global::ProtoBuf.IExtensible {
        /// <summary>
        /// status_code sits at tag 1, the same tag it uses in every response type in these files.
        /// </summary>
        private int _status_code;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"status_code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int status_code {
            get { return _status_code; }
            set { _status_code = value; }
        }
        /// <summary>
        /// Created once and never replaced. protobuf-net appends one LeaderboardPrizeSetting per
        /// tag-2 entry, so decoding into an instance that already holds items adds to them rather
        /// than clearing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<LeaderboardPrizeSetting> _leaderboard_prize_setting = new global::System.Collections.Generic.List<LeaderboardPrizeSetting>();
        [global::ProtoBuf.ProtoMember(2, Name = @"leaderboard_prize_setting", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<LeaderboardPrizeSetting> leaderboard_prize_setting {
            get { return _leaderboard_prize_setting; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
