/*
 * Byte helpers that split a short into two big-endian bytes, reverse an array in place, and render
 * a byte range as uppercase hex.
 */
using UnityEngine;

public class TeldatiaTools {

	static char[] HEX_ARRAY = new char[]{ 
		'0', 
		'1', 
		'2', 
		'3', 
		'4', 
		'5', 
		'6', 
		'7', 
		'8', 
		'9', 
		'A', 
		'B', 
		'C', 
		'D', 
		'E', 
		'F' 
	};

	public static byte[] FromShort(short number) {
		byte[] bytes = new byte[2];
		// For 0x1234 this gives {0x12, 0x34}.
		bytes [0] = (byte)(number >> 8);
		bytes [1] = (byte)(number & 0xff);	
		return bytes;
	}

	public static byte[] FromBytes(byte[] bit) {
		// Reverses the caller's own array and returns that same instance.
		System.Array.Reverse(bit);
		return bit;
	}

	public static string byte2Hex (byte[] input_data, int offset, int length) {
		if(input_data == null || input_data.Length < 1) {
			return string.Empty;
		}
		try
		{
			// Each byte yields two characters, high nibble first, so 0x3C becomes "3C".
			char[] hexChars = new char[length * 2];
			int v = 0;
			int j = offset;
			while (j < (offset + length))
			{
				int i = input_data[j];
				hexChars[v++] = HEX_ARRAY[((i >> 4) & 15)];
				hexChars[v++] = HEX_ARRAY[(i & 15)];
				j++;
			}
			return new string(hexChars);
		}
		catch (System.Exception e)
		{
			Debug.Log("error : " + e.ToString());			
			return null;
		}
	}
}
