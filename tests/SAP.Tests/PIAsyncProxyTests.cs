using System.Collections.Generic;
using TalvoNix.SAPWebServices;
using TalvoNix.WebServices;
using Xunit;

namespace TalvoNix.Tests
{
    public class PIAsyncProxyTests
    {
        /// <summary>
        /// The proxy is used as SAPIntegrationService uses it: Begin, wait, End; the endpoint and
        /// its Basic security come from the configuration.
        /// </summary>
        [Fact]
        public void SalesOrderGoesOneWayToTheConfiguredPiEndpoint()
        {
            using (var pi = new SapPiStandIn("http://127.0.0.1:18433/pi/"))
            {
                var job = new JobData { Code = "J1", PayItems = new List<PayItemData> { new PayItemData { UnitPrice = 12.5, IsSuspended = false } } };
                var proxy = new PIAsyncProxy();
                proxy.ClientCredentials.UserName.UserName = "sapuser";
                proxy.ClientCredentials.UserName.Password = "sappass";

                var result = proxy.BeginSalesOrder_Out(job, new[] { new NameValuePair("LogHandle", "LH7") }, null, null);
                Assert.True(pi.ReceiveOne(20000));
                Assert.True(result.AsyncWaitHandle.WaitOne(20000));
                proxy.EndSalesOrder_Out(result);
                proxy.Close();

                Assert.Equal("sapuser", pi.UserName);
                Assert.Contains("http://sap.com/xi/WebService/soap1.1", pi.SoapAction);
                Assert.Contains("SalesOrder", pi.Body);
                Assert.Contains(">12.5<", pi.Body);
                Assert.Contains(">LH7<", pi.Body);
            }
        }
    }
}
