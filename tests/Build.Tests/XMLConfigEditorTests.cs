using System.IO;
using Talvonix.XMLConfigEditor;
using Xunit;

namespace TalvoNix.Tests
{
    public class XMLConfigEditorTests
    {
        [Fact]
        public void ConfigFileLoadsEditsAndSavesRows()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path, "<config><setting key=\"port\" value=\"8007\"/><setting key=\"host\" value=\"localhost\"/></config>");

            var file = new ConfigFile(path);
            file.Tables["setting"].Rows[0]["value"] = "8100";
            file.WriteXML();

            var reloaded = new ConfigFile(path);
            Assert.Equal("8100", reloaded.Tables["setting"].Rows[0]["value"]);
            Assert.Equal("localhost", reloaded.Tables["setting"].Rows[1]["value"]);
        }

        [Fact]
        public void ConfigFileSaveFailsWhenItsFolderIsGone()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "settings.xml");
            File.WriteAllText(path, "<config><setting key=\"port\" value=\"8007\"/></config>");

            var file = new ConfigFile(path);
            file.Tables["setting"].Rows[0]["value"] = "8100";
            Directory.Delete(folder, true);

            Assert.ThrowsAny<IOException>(() => file.WriteXML());
        }
    }
}
