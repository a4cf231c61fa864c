/*
 * Holds the two required command-line options, SourceFile and TargetFile, which the CommandLine
 * parser fills from the arguments.
 */
using CommandLine;
namespace XMLMerger
{
    public class Parameters
    {

        [Option("SourceFile",
        Required = true,
        HelpText = "The source exe.config xml file.")]
        public string SourceFile { get; set; }

        [Option("TargetFile",
            Required = true,
        HelpText = "The target file that will be altered.")]
        public string TargetFile { get; set; }

    }
}
