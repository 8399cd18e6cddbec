/*
 * Defines UserFriend, a relation record between two access ids. It holds a compose key string, the
 * user's and the friend's access ids, the friend's name, an integer friend status and a gift date
 * stored as a long. All six members are required, so zero numbers and empty strings are still
 * written rather than skipped.
 */
using System;
using ProtoBuf;




namespace Packet
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserFriend")]
	public class UserFriend : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// compose_key is a plain string with no link in this class to user_access_id or
		/// friend_access_id. Any rule that combines them belongs to whoever fills the record.
		/// </summary>
		private string _compose_key;
		private string _user_access_id;
		private string _friend_access_id;
		private string _friend_name;
		private int _friend_status;
		private long _gift_date;

		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"compose_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string compose_key
		{
			get { return _compose_key; }
			set { _compose_key = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string user_access_id
		{
			get { return _user_access_id; }
			set { _user_access_id = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"friend_access_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string friend_access_id
		{
			get { return _friend_access_id; }
			set { _friend_access_id = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"friend_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string friend_name
		{
			get { return _friend_name; }
			set { _friend_name = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"friend_status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int friend_status
		{
			get { return _friend_status; }
			set { _friend_status = value; }
		}
		/// <summary>
		/// gift_date is a varint long, and a value of 0 is still written because the member is
		/// required.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"gift_date", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long gift_date
		{
			get { return _gift_date; }
			set { _gift_date = value; }
		}
		/// <summary>
		/// Fields with tags outside 1 to 6 land in this store on read and are written back out.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
