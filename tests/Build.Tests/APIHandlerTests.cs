using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using TalvoNix.API.Common;
using Xunit;

// Mono can crash while APIHandler's test makes its ASP.NET application domain beside other tests:
// one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
    public class APIHandlerTests
    {
        /// <summary>Runs one POST through ASP.NET in an application domain rooted at the site folder.</summary>
        public class Host : MarshalByRefObject
        {
            public string Post(string path, string body)
            {
                var output = new StringWriter();
                HttpRuntime.ProcessRequest(new PostRequest(path, body, output));
                HttpRuntime.Close();
                return output.ToString();
            }
        }

        private class PostRequest : SimpleWorkerRequest
        {
            private readonly byte[] mBody;

            public PostRequest(string path, string body, TextWriter output) : base(path, "", output)
            {
                mBody = Encoding.UTF8.GetBytes(body);
            }

            public override string GetHttpVerbName() { return "POST"; }
            public override byte[] GetPreloadedEntityBody() { return mBody; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentLength) return mBody.Length.ToString();
                if (index == HeaderContentType) return "text/xml";
                return base.GetKnownRequestHeader(index);
            }
        }

        [Fact]
        public void HandlerForwardsThePostToAPIUrlAndReturnsTheAnswer()
        {
            string prefix = "http://127.0.0.1:" + ApiCommonTests.FreePort() + "/";
            var listener = new ApiHttpListener(prefix);
            ApiCommonTests.Echo(listener);

            string site = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string bin = Directory.CreateDirectory(Path.Combine(site, "bin")).FullName;
            foreach (var type in new[] { typeof(TalvoNix.API.APIHandler), typeof(APIHandlerTests), typeof(HDAPI), typeof(Assert) })
                File.Copy(type.Assembly.Location, Path.Combine(bin, Path.GetFileName(type.Assembly.Location)));
            string webConfig = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Web.config"));
            File.WriteAllText(Path.Combine(site, "Web.config"), webConfig.Replace("http://127.0.0.1:8007/", prefix));
            try
            {
                var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
                Assert.Equal("<Echo><HD>via handler</HD></Echo>", host.Post("api", "<HD>via handler</HD>"));
            }
            finally
            {
                listener.StopListening();
            }
        }
    }
}
