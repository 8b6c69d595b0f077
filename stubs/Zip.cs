// Stand-in for the zip part of the maker's Antu.SystemLayer library, which is not published:
// Zip packs a folder (the folder itself at the archive's top) and unpacks an archive, reporting
// progress file by file; the work is handed on to System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

namespace Antu.SystemLayer
{
    public delegate void ZipProgressDelegate(long progress, long count, int fileProgress, int fileCount, string currFile);

    public class Zip
    {
        public event ZipProgressDelegate ZipProgress;

        private static string Folder(string folder)
        {
            return folder.Replace('\\', '/').TrimEnd('/');
        }

        /// <summary>
        /// Packs folder into zipFile; the entries start with the folder's own name.
        /// </summary>
        public void ZipFileMain(string folder, string zipFile)
        {
            string root = Folder(folder);
            string top = Path.GetFileName(root);
            string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
            long count = 0;
            foreach (string file in files)
                count += new FileInfo(file).Length;
            long progress = 0;
            if (File.Exists(zipFile))
                File.Delete(zipFile);
            using (ZipArchive archive = ZipFile.Open(zipFile.Replace('\\', '/'), ZipArchiveMode.Create))
            {
                for (int i = 0; i < files.Length; i++)
                {
                    string name = top + "/" + files[i].Substring(root.Length + 1).Replace('\\', '/');
                    archive.CreateEntryFromFile(files[i], name);
                    progress += new FileInfo(files[i]).Length;
                    if (ZipProgress != null)
                        ZipProgress(progress, count, i + 1, files.Length, name);
                }
            }
        }

        /// <summary>
        /// Unpacks zipFile into folder, keeping the archive's folders.
        /// </summary>
        public void UnZip(string zipFile, string folder)
        {
            string root = Folder(folder);
            Directory.CreateDirectory(root);
            using (ZipArchive archive = ZipFile.OpenRead(zipFile.Replace('\\', '/')))
            {
                long count = 0;
                foreach (ZipArchiveEntry entry in archive.Entries)
                    count += entry.Length;
                long progress = 0;
                for (int i = 0; i < archive.Entries.Count; i++)
                {
                    ZipArchiveEntry entry = archive.Entries[i];
                    string target = root + "/" + entry.FullName.Replace('\\', '/');
                    if (entry.FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                    progress += entry.Length;
                    if (ZipProgress != null)
                        ZipProgress(progress, count, i + 1, archive.Entries.Count, entry.FullName);
                }
            }
        }
    }
}
