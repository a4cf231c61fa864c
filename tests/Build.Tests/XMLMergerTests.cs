using System.IO;
using System.Xml.Linq;
using Xunit;

namespace TalvoNix.Tests
{
    public class XMLMergerTests
    {
        private static int Run(params string[] args)
        {
            return (int)typeof(XMLMerger.Parameters).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void MergeCopiesStartupAndRuntimeAfterConfigSectionsAndKeepsBackups()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string source = Path.Combine(dir, "Tool.exe.config");
            string target = Path.Combine(dir, "Target.exe.config");
            File.WriteAllText(source, "<configuration><startup><supportedRuntime version=\"v4.0\"/></startup><runtime><gcServer enabled=\"true\"/></runtime></configuration>");
            File.WriteAllText(target, "<configuration><configSections/><runtime><old/></runtime><appSettings/></configuration>");

            Assert.Equal(0, Run("-SourceFile", source, "--TargetFile", target));
            Assert.Equal(0, Run("--SourceFile", source, "--TargetFile", target));

            var names = XElement.Load(target).Elements();
            Assert.Equal(new[] { "configSections", "startup", "runtime", "appSettings" }, System.Linq.Enumerable.Select(names, e => e.Name.LocalName));
            Assert.Contains("<old", File.ReadAllText(target + ".bak"));
            Assert.True(File.Exists(target + ".bak1"));
            Assert.Equal(3, Run("--SourceFile", source, "--TargetFile", target + ".missing"));
        }

        [Fact]
        public void MissingArgumentExits9()
        {
            Assert.Equal(9, Run("--SourceFile", "a.config"));
        }
    }
}
