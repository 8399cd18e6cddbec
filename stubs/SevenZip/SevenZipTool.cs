// Stands in for SevenZipTool, the 7z decompressor that ResourceManager.Decompress calls. A plain
// stand-in: it unpacks nothing and warns. It does not call onFinished, because the caller's
// onFinished deletes the archive and lists the unpacked file as present; left uncalled, the caller
// goes on as for a missing file.
using System;
using UnityEngine;

public class SevenZipTool
{
	/// <summary>
	/// flag: the caller passes false; nothing in the game says more of it, and it is not used here.
	/// </summary>
	public void Decompress(string dirPath, string compressFile, bool flag, Action onFinished)
	{
		Debug.LogWarning("SevenZipTool: 7z archives are not unpacked by this stand-in: " + compressFile);
	}
}
