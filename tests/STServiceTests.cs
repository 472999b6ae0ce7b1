/*
 * Checks the service host's lifecycle: a second start keeps the same host, a SOAP call to the
 * configured address answers that the key is unlicensed, and stopping clears the host and frees
 * the address.
 */
using System.Configuration;
using System.Net;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace SabreToothWS.Tests
{
	public class STServiceTests
	{
		/// <summary>
		/// Exposes the host and the protected start and stop hooks to the test.
		/// </summary>
		private class TestService : STService
		{
			public ServiceHost Host => host;
			public void StartHost() => OnStart(new string[0]);
			public void StopHost() => OnStop();
		}

		private static string CallIsLicensed()
		{
			using (var client = new WebClient())
			{
				client.Headers["Content-Type"] = "text/xml; charset=utf-8";
				client.Headers["SOAPAction"] = "\"http://tempuri.org/Licenser/IsLicensed\"";
				return client.UploadString(ConfigurationManager.AppSettings["HTTPBaseAddress"],
					"<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" +
					"<IsLicensed xmlns=\"http://tempuri.org/\"><key>any</key></IsLicensed></s:Body></s:Envelope>");
			}
		}

		[Fact]
		public void StartServesOnceAndStopFreesTheAddress()
		{
			var service = new TestService();
			service.StartHost();
			var host = service.Host;
			service.StartHost();
			Assert.Same(host, service.Host);

			string answer = null;
			// Up to 50 failed calls are retried 100 ms apart while the host comes up; the 51st
			// failure escapes the filter and fails the test.
			for (int i = 0; answer == null; i++)
			{
				try
				{
					answer = CallIsLicensed();
				}
				catch (WebException) when (i < 50)
				{
					Thread.Sleep(100);
				}
			}
			Assert.Contains("<IsLicensedResult>false</IsLicensedResult>", answer);

			service.StopHost();
			Assert.Null(service.Host);
			Assert.Throws<WebException>(() => CallIsLicensed());
		}
	}
}
