/*
 * Holds static helpers for path text and for opening an executable's configuration.
 */
using System;

using System.Configuration;
using System.IO;

namespace TalvoNix.ConfigurationTool
{
    public class Utils
    {
        /// <summary>
        /// Trims the path, converts every slash to one kind and forces the trailing slash on or
        /// off; Back yields backslashes and Forward yields forward slashes. For example,
        /// AdjustPath(" D:/P6/api ", Back, true) gives D:\P6\api\. Null, empty or whitespace-only
        /// input returns an empty string.
        /// </summary>
        public static string AdjustPath(string path, SlashType slashType, bool includeTrailingSlash)
        {
            if (!string.IsNullOrEmpty(path))
            {
                string slash = (slashType == SlashType.Back ? "/" : "\\");
                string otherSlash = (slashType == SlashType.Back ? "\\" : "/");

                path = path.Trim();

                if (!string.IsNullOrEmpty(path))
                {
                    path = path.Replace(slash, otherSlash);

                    // Only one trailing slash is removed: D:/x// with Back becomes D:\x\.
                    if (path.EndsWith(otherSlash) && !includeTrailingSlash)
                    {
                        path = path.Substring(0, path.Length - 1);
                    }
                    else if (!path.EndsWith(otherSlash) & includeTrailingSlash)
                    {
                        path = path + otherSlash;
                    }
                }

                return path;
            }
            else
            {
                return string.Empty;
            }
        }

        public static Configuration GetConfiguration(string exePath)
        {
            // Returns null instead of throwing when the executable file does not exist.
            if (!File.Exists(exePath)) return null;
            return ConfigurationManager.OpenExeConfiguration(exePath);
        }
    }
}
