using CommandLine;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace XMLMerger
{
    internal class Program
    {
        private static int mExitCode = 0;
        static int Main(string[] args)
        {
            // apparently there's a bug in CommmandLine parser, whereby it is treating single chars okay
            // but ignoring multi char parameters which aren't prefaced with the tags '--'
            // so this  'fix' just adds a leading '-", unless the switch already has it
            args = args.Select(
                arg => (Regex.IsMatch(arg, @"^-\w{2,}")) ? "-" + arg : arg)
                .ToArray();
            // WithNotParsed runs on the same result, so exactly one handler sets the exit code; 0
            // stands when parsing succeeds and no handler changes it.
            var result = Parser.Default.ParseArguments<Parameters>(args).WithParsed(HandleGoodParameters);
            result.WithNotParsed(HandleParseErrors);

            return mExitCode;
        }

        static void HandleGoodParameters(Parameters parameters)
        {
            // Only the file name of the source is compared below, so the special case triggers
            // from any folder.
            var targetFilename = Path.GetFileName(parameters.SourceFile);

            if (!File.Exists(parameters.SourceFile))
            {
                Console.WriteLine("The source file " + parameters.SourceFile + " does not exist.");
                mExitCode = 1;
                return;
            }
            // This branch runs before the target existence check because the target may not exist
            // yet and can be created by renaming.
            if (string.Compare(targetFilename, "Estimate.exe.config", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                //we don't have an estimate config file, but a  MainInterface.exe.config file which we can rename
                if (XMLHelper.MergeEstimateConfigFile(parameters.SourceFile, parameters.TargetFile))
                {
                    // The merge helper returns true even when no target was found and nothing was
                    // merged, so exit code 0 does not prove an update.
                    mExitCode = 0;
                    return;
                }

                mExitCode = 2;
                return;
            }
            if (!File.Exists(parameters.TargetFile))
            {
                Console.WriteLine("The destination file " + parameters.TargetFile + " does not exist.");
                mExitCode = 3;
                return;
            }
            // then one of the app config files, which would be located in the same folder
            if (!FileHelper.BackupTargetFile(parameters.TargetFile))
            {
                mExitCode = 4;
                return;
            }

            if (XMLHelper.AlterOutputFile(parameters.SourceFile, parameters.TargetFile))
            {
                mExitCode = 0;
                Console.WriteLine(parameters.TargetFile + " updated.");
                return;
            }

            mExitCode = 5;
            Console.WriteLine("Failed to update " + parameters.TargetFile);
        }
        static void HandleParseErrors(System.Collections.Generic.IEnumerable<Error> errs)
        {
            // Any parse error, including a missing required option, gives exit code 9.
            mExitCode = 9;
            Console.WriteLine("Invalid arguments.");
        }


    }
}
