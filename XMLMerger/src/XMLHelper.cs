using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace XMLMerger
{
    internal class XMLHelper
    {
        const string StartupTag = "startup";
        const string RuntimeTag = "runtime";
        const string ConfigSectionsTag = "configSections";
        public const string EstimateConfigFile = "Estimate.exe.config";
        public const string MainInterfaceConfigFile = "MainInterface.exe.config";
        public static bool AlterOutputFile(string sourceFile, string targetFile)
        {
            try
            {
                var parsedSourceFile = XElement.Load(sourceFile);
                var sourceStartupSection = parsedSourceFile.Element(StartupTag);
                var sourceRunTimeSection = parsedSourceFile.Element(RuntimeTag);

                var targetDoc = XElement.Load(targetFile);

                // Existing sections are removed first so the target ends with one copy of each,
                // taken from the source.
                targetDoc.Element(StartupTag)?.Remove();
                targetDoc.Element(RuntimeTag)?.Remove();

                // ok, if there is not configSections add both to the end of the targetDoc
                var locationElement = targetDoc.Descendants(ConfigSectionsTag).FirstOrDefault();
                // Only the first configSections in the whole tree is used, even a nested one.
                if (locationElement != null)
                {
                    // there is at least a configSections section, and we want to put our stuff after this
                    // and we can't assume it is the first child element
                    // this should put it after this element
                    locationElement.AddAfterSelf(sourceRunTimeSection);
                    // Each AddAfterSelf inserts directly after configSections, so adding runtime
                    // first and startup second leaves startup before runtime.
                    locationElement.AddAfterSelf(sourceStartupSection);
                }
                else
                {
                    // A null section, when the source lacks it, adds nothing while the target's
                    // copy is still removed.
                    targetDoc.Add(sourceRunTimeSection);
                    targetDoc.Add(sourceStartupSection);
                }

                // Rewrites the target in place; any load or save failure is caught and reported as
                // false.
                targetDoc.Save(targetFile);

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to append XML sections. " + ex.Message);
                return false;
            }
        }

        public static bool MergeEstimateConfigFile(string sourceFile, string targetFile)
        {
            try
            {


                var estimateSourceConfigFile = Path.Combine(Path.GetDirectoryName(targetFile), MainInterfaceConfigFile);
                // whether or not the Estimate.exe.config file exists, there has to be an Estimate.exe.config
                // we have to rename the Main Interface config file to be Estimate.exe.config if it has not already done so
                if (!File.Exists(targetFile) && File.Exists(estimateSourceConfigFile))
                {
                    // we've got a MainInterface.exe.config, but no Estimate.exe.config
                    // make a backup of the .MainInterface.exe.config
                    FileHelper.BackupTargetFile(estimateSourceConfigFile);
                    // Renames MainInterface.exe.config in the target folder to the target name,
                    // making it the target.
                    File.Move(estimateSourceConfigFile, targetFile);
                }
                // we need to do some updating on the Estimate.exe.config file which is the one used
                // for the full MainInterface
                if (File.Exists(targetFile))
                {
                    // The return value is ignored, so a failed merge still returns true here.
                    AlterOutputFile(sourceFile, targetFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to merge Estimate config file. " + ex.Message);
                return false;
            }

        }
    }
}
