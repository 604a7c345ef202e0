// Stand-in for ZipStorer, the outside single-file zip reader DSP Update Firmware uses, which these
// machines lack. Only the members its caller uses (MainForm.Load_Modelo); the work is handed on to
// the framework's System.IO.Compression.ZipArchive.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public class ZipStorer
{
    public class ZipFileEntry
    {
        public string FilenameInZip;
        internal ZipArchiveEntry Entry;
    }

    private ZipArchive archive;

    public static ZipStorer Open(string file, FileAccess access)
    {
        ZipArchiveMode mode = access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update;
        return new ZipStorer { archive = new ZipArchive(File.Open(file, FileMode.Open, access), mode) };
    }

    public List<ZipFileEntry> ReadCentralDir()
    {
        List<ZipFileEntry> list = new List<ZipFileEntry>();
        foreach (ZipArchiveEntry e in archive.Entries)
            list.Add(new ZipFileEntry { FilenameInZip = e.FullName, Entry = e });
        return list;
    }

    public bool ExtractFile(ZipFileEntry entry, Stream target)
    {
        using (Stream s = entry.Entry.Open()) s.CopyTo(target);
        return true;
    }

    public void Close() { archive.Dispose(); }
}
