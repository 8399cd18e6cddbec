using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Builds a command packet: a two-byte big-endian command ID followed by each parameter in order,
/// with a two-byte length written before string parameters only.
/// </summary>
public class TeldatiaPackage {

	/// <summary>
	/// Write the restrict format head.
	/// * 2byte(short) commandID
	/// * 2byte(short) paramLength	=> when isParameter is true
	/// * n * byte(byte[]) parameter=> when isParameter is true
	/// * n * byte(byte[]) parameter=> when isParameter is false
	/// </summary>
	/// <param name="commandID">Command I.</param>
	/// <param name="datas">Datas.採用Big-Endian</param>
	public static byte[] GetDataBytes(short commandID, ArrayList datas, bool[] isStringParameter = null) {
		ArrayList paramLengthMaps = new ArrayList();
		// 要回傳的context
		int totalLength = sizeof(byte) + sizeof(byte);
		byte[] context;
		// 依次向context內增加資料
		if (datas != null) {
			for (int i = 0; i < datas.Count; i++) {
				byte[] dataBytes = (byte[])datas [i];
				// A parameter over 32767 bytes cannot fit a short length, so sizing stops here;
				// the copy loop walks only the entries recorded in paramLengthMaps.
				if (dataBytes.Length > short.MaxValue) {
					Debug.LogError("data lenght is overflow!! index = " + i);
					break;
				}
				totalLength += dataBytes.Length;
				// Length prefixes are kept in paramLengthMaps by the same index as datas, so the
				// copy loop can pair them without re-reading the flags.
				if (isStringParameter != null && isStringParameter [i] == true) {
					// 字串資料
					short dataLength = (short)dataBytes.Length;
					byte[] dataLengthBytes = TeldatiaTools.FromShort (dataLength);
					paramLengthMaps.Add (dataLengthBytes);
					totalLength += sizeof(short);
				} else {
					Debug.Log ("parameter type is not string !");
					// A null slot keeps paramLengthMaps aligned with datas and tells the copy loop
					// to write raw bytes with no prefix.
					byte[] dataLengthBytes = null;
					paramLengthMaps.Add (dataLengthBytes);
				}
			}

			// Example: command 0x0102 with one 3-byte string parameter gives 2 + 2 + 3 = 7 bytes:
			// 01 02 00 03 then the data.
			context = new byte[totalLength];
			byte[] commandIDBytes = TeldatiaTools.FromShort (commandID);
			Array.Copy (commandIDBytes, 0, context, 0, commandIDBytes.Length);
			int newestLength = commandIDBytes.Length;
			for (int j = 0; j < paramLengthMaps.Count; j++) {
				byte[] dataBytes = (byte[])datas [j];
				byte[] dataLengthBytes = (byte[])paramLengthMaps [j];
				if (dataLengthBytes != null) {
					Array.Copy (dataLengthBytes, 0, context, newestLength, dataLengthBytes.Length);
					newestLength += dataLengthBytes.Length;
				}
				Array.Copy (dataBytes, 0, context, newestLength, dataBytes.Length);
				newestLength += dataBytes.Length;
			}
		} else {
			// With no parameters the packet is just the two command ID bytes.
			context = new byte[totalLength];

			byte[] commandIDBytes = TeldatiaTools.FromShort (commandID);
			Array.Copy (commandIDBytes, 0, context, 0, commandIDBytes.Length);
		}
		Debug.Log ("this data lenght = " + context.Length);
		
		return context;
	}
}
