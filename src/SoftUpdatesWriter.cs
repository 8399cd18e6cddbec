/*
 * Writes downloaded update content to local paths and removes it again. The download overloads
 * look up the lowercase extension and send the content on as text or as bytes. A .tar byte write
 * is checked entry by entry and then extracted into the archive's folder instead of being saved.
 * Parent folders are created before writing, and deleting a file or folder climbs upward, removing
 * each parent left empty until the install folder is reached.
 */
using System.IO;
using tar_cs;
using UnityEngine;
using System.Collections.Generic;

public class SoftUpdatesWriter
{
    /// <summary>
    /// Only .txt maps to text mode; any extension missing from this map is written as bytes.
    /// </summary>
    private readonly static Dictionary<string, FileExtensionType> _fileExtensionConvertMap = new Dictionary<string, FileExtensionType>()
	{
		{ ".txt", FileExtensionType.Text },
	};

    private enum FileExtensionType : uint
    {
        Text,
    }

    /// <summary>
    /// 檔案寫入
    /// 使用此函數，將會自動做副檔名檢查，用以選擇糢式 
    /// 糢式差異在於，如果是純文字，則透過WWW.text來轉，否則會透過WWW.bytes來轉
    /// </summary>
    public void WriteToFile(string iDestPath, WWW iWWW)
    {
        // Lowercasing makes the lookup case-insensitive, so "Data.TXT" is written as text.
        string fileExtension = Path.GetExtension(iDestPath).ToLower();
        FileExtensionType fileType = default(FileExtensionType);
        if (_fileExtensionConvertMap.TryGetValue(fileExtension, out fileType))
        {
            switch (fileType)
            {
                case FileExtensionType.Text:
                    WriteToFile(iDestPath, iWWW.text);
                    break;
                default:
                    WriteToFile(iDestPath, iWWW.bytes);
                    break;
            }
        }
        else
        {
            WriteToFile(iDestPath, iWWW.bytes);
        }
    }

    public void WriteToFile(string iDestPath, TeldatiaWWW iHttpHelper)
    {
        // Same extension routing as the WWW overload, applied to the helper's text and bytes.
        string fileExtension = Path.GetExtension(iDestPath).ToLower();
        FileExtensionType fileType = default(FileExtensionType);
        if (_fileExtensionConvertMap.TryGetValue(fileExtension, out fileType))
        {
            switch (fileType)
            {
                case FileExtensionType.Text:
                    WriteToFile(iDestPath, iHttpHelper.text);
                    break;
                default:
                    WriteToFile(iDestPath, iHttpHelper.bytes);
                    break;
            }
        }
        else
        {
            WriteToFile(iDestPath, iHttpHelper.bytes);
        }
    }

    public void WriteToFile(string iDestPath, string iText)
    {
        CheckFolder(iDestPath);
        // StreamWriter creates the file or overwrites an existing one.
        StreamWriter sw = new StreamWriter(iDestPath);
        try
        {
            sw.Write(iText);
        }
        catch (System.Exception iException)
        {
            throw iException;
        }
        sw.Close();
    }

    public void WriteToFile(string iDestPath, params byte[] iBytes)
    {
        Debug.Log(iDestPath);
        CheckFolder(iDestPath);
        // This test is case-sensitive, so ".TAR" is stored as a plain binary file.
        if (Path.GetExtension(iDestPath).Equals(".tar"))
        {
            // Extracts beside the archive: "root/pkg/a.tar" unpacks into "root/pkg", and the .tar
            // itself is never written. The path must contain '/'.
            string destPath = iDestPath.Substring(0, iDestPath.LastIndexOf('/'));
            // Validation reads the whole archive first, so one bad entry throws before any entry
            // is extracted.
            CheckTarEntries(destPath, iBytes);
            MemoryStream sMemStream = new MemoryStream(iBytes);
            TarReader reader = new TarReader(sMemStream);
            reader.ReadToEnd(destPath);
        }
        else
        {
            // FileMode.Create replaces any existing file.
            FileStream sStream = new FileStream(iDestPath, FileMode.Create);
            BinaryWriter sw = new BinaryWriter(sStream);
            try
            {
                sw.Write(iBytes);
            }
            catch (System.Exception iException)
            {
                throw iException;
            }
            sStream.Close();
            sw.Close();
        }
    }

    public void DeleteFile(string iDestPath)
    {
        try
        {
            if (File.Exists(iDestPath))
            {
                File.Delete(iDestPath);
                CheckFolderIsNull(iDestPath);
            }
            else if (Directory.Exists(iDestPath))
            {
                // Directory.Delete without the recursive flag removes only an empty folder and
                // throws otherwise; CheckFolderIsNull passes only folders it found empty.
                Directory.Delete(iDestPath);
                CheckFolderIsNull(iDestPath);
            }
            else
            {
                Debug.LogWarning("Invalid path or no read permission. (Path: " + iDestPath + ")");
            }
        }
        catch (System.Exception iException)
        {
            throw iException;
        }
    }

    /// <summary>
    /// 檢查該檔案的資料夾是否存在，不存在則建立，如果iDestPath沒有資料夾結構，即跳過
    /// </summary>
    /// <param name="iDestPath"></param>
    private void CheckFolder(string iDestPath)
    {
        // Only '/' counts as a separator: "file.txt" returns at once, while "a/b/c.txt" ensures
        // "a/b" exists.
        string[] pathAry = iDestPath.Split('/');
        if (pathAry.Length == 1)
        {
            return;
        }
        iDestPath = iDestPath.Remove(iDestPath.LastIndexOf('/'));
        if (!Directory.Exists(iDestPath))
        {
            Debug.LogWarning("iDestPath : " + iDestPath);
            Directory.CreateDirectory(iDestPath);
        }
    }

    /// <summary>
    /// 檢查tar內每個項目解開後的路徑都位於目標資料夾之內
    /// </summary>
    private static void CheckTarEntries(string iDestDirectory, byte[] iBytes)
    {
        char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
        // Trimming trailing separators lets the base compare equal however the folder path was
        // written.
        string basePath = Path.GetFullPath(iDestDirectory).TrimEnd(separators);
        // The trailing separator keeps a sibling such as "root/pkg2" from passing as inside
        // "root/pkg".
        string basePrefix = basePath + Path.DirectorySeparatorChar;
        TarReader reader = new TarReader(new MemoryStream(iBytes));
        while (reader.MoveNext(true))
        {
            string entryName = reader.FileInfo.FileName;
            // GetFullPath resolves ".." segments, so an entry "../x" becomes "root/x" and fails
            // the check, while an entry resolving to the base itself is accepted.
            string entryPath = Path.GetFullPath(iDestDirectory + Path.DirectorySeparatorChar + entryName).TrimEnd(separators);
            if (!entryPath.Equals(basePath, System.StringComparison.Ordinal) && !entryPath.StartsWith(basePrefix, System.StringComparison.Ordinal))
            {
                throw new TarException("Tar entry path is outside the destination folder: " + entryName);
            }
        }
    }

    private void CheckFolderIsNull(string iDestPath)
    {
        string[] pathAry = iDestPath.Split('/');
        if (pathAry.Length > 0)
            iDestPath = iDestPath.Remove(iDestPath.LastIndexOf('/'));

        if (TordaRixUpdatesConfig.MergeLocalFilePath(string.Empty).Equals(iDestPath + "/"))
        {
            //1.如果是要DeleteFile的安裝檔目錄則跳過 2.避開在子資料夾刪除檔案後，使其父資料夾是樣板的判斷式
            return;
        }
        // An empty parent is deleted through DeleteFile, which calls back here, so pruning moves
        // up one level at a time; e.g. removing root/a/b/f.txt can delete root/a/b and then
        // root/a.
        string[] subDirPathAry = Directory.GetDirectories(iDestPath);
        string[] subFilePathAry = Directory.GetFiles(iDestPath);
        if (subDirPathAry.Length == 0 && subFilePathAry.Length == 0)
        {
            DeleteFile(iDestPath);
        }
    }
}
