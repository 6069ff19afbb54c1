// Stand-in for SevenZipSharp's SevenZipExtractor (the library is not served): only the members
// that 003's SqlExpressInstaller calls. The archive is opened and extracted by SharpCompress.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace SevenZip
{
    public class PercentDoneEventArgs : EventArgs
    {
        public PercentDoneEventArgs(byte percentDone) { PercentDone = percentDone; }
        public byte PercentDone { get; private set; }
    }

    public class ProgressEventArgs : PercentDoneEventArgs
    {
        public ProgressEventArgs(byte percentDone) : base(percentDone) { }
    }

    public class SevenZipExtractor : IDisposable
    {
        readonly IArchive _archive;

        public event EventHandler<EventArgs> ExtractionFinished;
        public event EventHandler<ProgressEventArgs> Extracting;

        /// <summary>Opens the archive at once, so a missing or unreadable archive throws here.</summary>
        public SevenZipExtractor(string archiveFullName)
        {
            _archive = ArchiveFactory.Open(archiveFullName);
        }

        /// <summary>
        /// Extracts every entry into the folder on a worker thread, raising Extracting with the
        /// share of bytes written, and ExtractionFinished at the end whether or not it worked (an
        /// error while writing still ends the worker thread with its exception).
        /// </summary>
        public void BeginExtractArchive(string directory)
        {
            new Thread(() =>
            {
                try
                {
                    Directory.CreateDirectory(directory);
                    long total = Math.Max(1, _archive.Entries.Where(e => !e.IsDirectory).Sum(e => e.Size));
                    long done = 0;
                    using (IReader reader = _archive.ExtractAllEntries())
                    {
                        while (reader.MoveToNextEntry())
                        {
                            if (reader.Entry.IsDirectory)
                                continue;
                            reader.WriteEntryToDirectory(directory, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                            done += reader.Entry.Size;
                            Extracting?.Invoke(this, new ProgressEventArgs((byte)Math.Min(100, done * 100 / total)));
                        }
                    }
                }
                finally
                {
                    Dispose();
                    ExtractionFinished?.Invoke(this, EventArgs.Empty);
                }
            }).Start();
        }

        public void Dispose()
        {
            _archive.Dispose();
        }
    }
}
