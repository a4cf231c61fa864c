/*
 * Serves read-only file streams to service callers from beneath a base directory. A single service
 * instance handles concurrent calls. Every requested path is resolved to a full path and rejected
 * unless it lies inside the base directory.
 */
using System;
using System.IO;
using System.ServiceModel;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
  [ServiceBehaviorAttribute(
     IncludeExceptionDetailInFaults = true,
     InstanceContextMode = InstanceContextMode.Single,
     ConcurrencyMode = ConcurrencyMode.Multiple,
     UseSynchronizationContext = false)]
  public class FileService: IFileService
  {
    private string mBasePath;

    public FileService(string basePath)
    {
      mBasePath = basePath;
    }

    public Stream GetFile(string virtualPath)
    {
      string path = ResolvePath(virtualPath);

      if (!File.Exists(path))
      {
        throw new FileNotFoundException("File was not found", Path.GetFileName(path));
      }

      // The stream is opened for reading only and handed to the caller.
      return new FileStream(path, FileMode.Open, FileAccess.Read);
    }

    /// <summary>
    /// GetFullPath collapses ".." segments before the check, so a request for "..\other.txt"
    /// resolves outside the base and is refused.
    /// </summary>
    private string ResolvePath(string virtualPath)
    {
      // A null or empty base path means the current working directory.
      string basePath = Path.GetFullPath(string.IsNullOrEmpty(mBasePath) ? "." : mBasePath);
      string fullPath = Path.GetFullPath(Path.Combine(basePath, virtualPath));
      // The trailing separator keeps a sibling such as "C:\data2\x" from passing the prefix test
      // for the base "C:\data".
      string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;

      if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
      {
        throw new UnauthorizedAccessException("Access to the requested file is not allowed");
      }

      return fullPath;
    }
  }
}
