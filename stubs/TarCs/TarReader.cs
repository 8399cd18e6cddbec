// Stands in for tar-cs (namespace tar_cs): TarReader and ITarHeader. A plain stand-in:
// System.Formats.Tar reads the archive. tar_cs.TarException stays the game's (src/tar_cs).
using System.Formats.Tar;
using System.IO;

namespace tar_cs
{
	public interface ITarHeader
	{
		string FileName { get; }
	}

	public class TarReader
	{
		private class TarHeader : ITarHeader
		{
			public string FileName { get; set; }
		}

		private readonly System.Formats.Tar.TarReader m_Reader;
		private TarEntry m_Entry;

		public TarReader(Stream tarredData)
		{
			m_Reader = new System.Formats.Tar.TarReader(tarredData);
		}

		/// <summary>
		/// The header of the entry MoveNext moved to.
		/// </summary>
		public ITarHeader FileInfo
		{ get { return m_Entry == null ? null : new TarHeader { FileName = m_Entry.Name }; } }

		/// <summary>
		/// Moves to the next entry; false at the end. An entry's data not read is skipped either way,
		/// so skipData changes nothing here.
		/// </summary>
		public bool MoveNext(bool skipData)
		{
			do
			{ m_Entry = m_Reader.GetNextEntry(); }
			while (m_Entry != null && m_Entry.EntryType == TarEntryType.GlobalExtendedAttributes);
			return m_Entry != null;
		}

		/// <summary>
		/// Writes each entry not yet moved to under destDirectory: directories as folders, files with
		/// their folders; other entry kinds (links, devices) are skipped. An entry whose path lands
		/// outside destDirectory throws TarException.
		/// </summary>
		public void ReadToEnd(string destDirectory)
		{
			string basePath = Path.GetFullPath(destDirectory).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
			while (MoveNext(false))
			{
				string path = Path.GetFullPath(Path.Join(destDirectory, m_Entry.Name));
				if (!(path + Path.DirectorySeparatorChar).StartsWith(basePath, System.StringComparison.Ordinal))
					throw new TarException("Tar entry path is outside the destination folder: " + m_Entry.Name);

				switch (m_Entry.EntryType)
				{
					case TarEntryType.Directory:
						Directory.CreateDirectory(path);
						break;
					case TarEntryType.RegularFile:
					case TarEntryType.V7RegularFile:
					case TarEntryType.ContiguousFile:
						Directory.CreateDirectory(Path.GetDirectoryName(path));
						m_Entry.ExtractToFile(path, true);
						break;
				}
			}
		}
	}
}
