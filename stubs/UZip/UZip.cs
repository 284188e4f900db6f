// Stand-in for UZip (a small zip reader used by the MAssist download helpers): an archive held in
// bytes, its entries read one after another and extracted to a stream, handed on to
// System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace UZip
{
    public class Archive
    {
        readonly ZipArchive zip;
        int next;

        /// <summary>An archive over the bytes of a zip file.</summary>
        public Archive(byte[] bytes)
        {
            zip = new ZipArchive(new MemoryStream(bytes, false), ZipArchiveMode.Read);
        }

        /// <summary>The next entry of the archive (the first on the first call); null after the last.</summary>
        public Entry ReadLocal()
        {
            if (next >= zip.Entries.Count)
            {
                return null;
            }
            return new Entry(zip.Entries[next++]);
        }

        /// <summary>Writes the uncompressed content of the entry to the stream.</summary>
        public void ExtractLocal(Entry entry, Stream output)
        {
            using (Stream input = entry.zipEntry.Open())
            {
                input.CopyTo(output);
            }
        }
    }

    public class Entry
    {
        internal readonly ZipArchiveEntry zipEntry;

        internal Entry(ZipArchiveEntry zipEntry)
        {
            this.zipEntry = zipEntry;
        }

        /// <summary>The uncompressed size of the entry in bytes.</summary>
        public long Size
        {
            get { return zipEntry.Length; }
        }
    }
}
