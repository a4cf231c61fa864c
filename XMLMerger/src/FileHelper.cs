/*
 * Copies a file to a backup beside it under the first unused name among .bak, .bak1, .bak2 and so
 * on, returning whether the copy succeeded.
 */
using System;
using System.IO;

namespace XMLMerger
{
    public class FileHelper
    {
        public static bool BackupTargetFile(string targetFile)
        {
            var fileIncrementer = 0;
            var ext = ".bak";
            var backupFile = targetFile + ext;
            // For example, with x.bak and x.bak1 present, this stops at x.bak2.
            while (File.Exists(backupFile))
            {
                fileIncrementer++;
                ext = string.Format(".bak{0}", fileIncrementer);
                backupFile = targetFile + ext;
            }

            try
            {
                File.Copy(targetFile, backupFile, true);
                return true;
            }
            catch
            {
                Console.WriteLine("Failed to make a copy of " + targetFile);
                return false;
            }
        }

    }
}
