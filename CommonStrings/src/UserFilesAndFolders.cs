/*
 * Decides whether a file or folder belongs to the user's own data. A file counts if its name
 * matches one of the file-name patterns, or if it or any ancestor folder has a listed name. The
 * static arrays are the defaults, and callers may pass their own lists instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TalvoNix.CommonStrings
{
    public static class UserFilesAndFolders
    {
        public static readonly string[] UserFiles = { Tokens.FoldersAndFiles.FileNameConfiguration, Tokens.FoldersAndFiles.FileNameUserConfig, Tokens.FoldersAndFiles.MsalTokenCacheFilename, "savedtimesheetrecordlayout", "dx*layout" };

        public static readonly string[] UserFolders = { Tokens.FoldersAndFiles.FolderNameCachedJobs, Tokens.FoldersAndFiles.FolderNameJobs, Tokens.FoldersAndFiles.FolderNameLicenses, Tokens.FoldersAndFiles.FolderNameLogs, Tokens.FoldersAndFiles.FolderNameOptimizationProfile };

        public static bool IsUserFile(FileInfo finfo, string[] userFiles = null, string[] userFolders = null)
        {
            // Each pattern becomes a regex anchored only at the start, so it matches any name that
            // begins with it. For example, "dx*layout" becomes "^dx.*layout", which matches
            // "DXGridLayout.xml" because case is ignored.
            if ((userFiles ?? UserFiles).Any(filePattern =>
            {
                // Pattern is not valid regular expression, but a file name pattern (wildcards allowed in a few places)
                // Convert to a proper regular expression pattern
                string fp = "^" + Regex.Escape(filePattern).Replace(@"\*", ".*").Replace(@"\?", ".");
                return Regex.IsMatch(finfo.Name, fp, RegexOptions.IgnoreCase);
            }))
            {
                return true;
            }

            // When no name pattern matches, the file's directory chain decides.
            return IsUserFolder(finfo.Directory, userFolders);
        }

        public static bool IsUserFolder(DirectoryInfo dinfo, string[] userFolders = null)
        {
            if ((userFolders ?? UserFolders).Any(d => d.Equals(dinfo.Name, StringComparison.InvariantCultureIgnoreCase)))
            {
                return true;
            }

            // Recurses up to the root, so a match on any ancestor counts. For "Logs\2020\a.txt",
            // the check fails for "2020" and succeeds at "Logs".
            return dinfo.Parent != null ? IsUserFolder(dinfo.Parent, userFolders) : false;
        }

    }
}
