using System.IO;
using System.IO.Compression;

namespace MoGuJie.common
{
    public static class zipHelper
    {
        /// <summary>
        /// Unpacks the zip into the folder, replacing files that are there when overwrite is set.
        /// </summary>
        public static void Decompression(string zipPath, string targetDir, bool overwrite)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(targetDir, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (entry.Name != "")
                    {
                        entry.ExtractToFile(target, overwrite);
                    }
                }
            }
        }
    }
}
