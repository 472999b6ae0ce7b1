/*
 * Hosts the Licenser web service inside a Windows service at the base address from the
 * HTTPBaseAddress setting. OnStart only begins opening the host; FinishedOpening completes the
 * open and logs the outcome. OnStop, Dispose and the finalizer all release the shared host through
 * HostDispose, which nulls it so repeat calls do nothing.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceProcess;

namespace SabreToothWS
{
	internal class STService : ServiceBase
	{
		protected ServiceHost host;

		public STService()
		{
			InitializeComponent();
		}

		~STService()
		{
			HostDispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				HostDispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnStart(string[] args)
		{
			// A host from an earlier start is kept, so a repeated OnStart does nothing.
			if (host != null)
			{
				return;
			}
			// A missing setting throws here, outside the try, so OnStart itself fails.
			var baseAddress = new Uri(ConfigurationManager.AppSettings["HTTPBaseAddress"]);

			try
			{
				host = new ServiceHost(typeof(Licenser), baseAddress);

				EventLog.WriteEntry("Opening the SabreTooth WS Host", EventLogEntryType.Information);
				host.BeginOpen(FinishedOpening, null);

				EventLog.WriteEntry("The SabreTooth service OnStart is complete. Service not yet available.", EventLogEntryType.Information);
			}
			catch (Exception e)
			{
				EventLog.WriteEntry(e.ToString(), EventLogEntryType.Error);
			}
		}

		public void FinishedOpening(IAsyncResult result)
		{
			try
			{
				// A stop before the open finished clears host; then the result is left unended.
				if (host != null)
				{
					host.EndOpen(result);
					EventLog.WriteEntry("The SabreTooth web service is available now",
					                    EventLogEntryType.Information);
				}
			}
			catch (Exception e)
			{
				EventLog.WriteEntry("The SabreTooth web service failed to initialize :" + e.Message,
				                    EventLogEntryType.Error);
			}
		}

		protected override void OnStop()
		{
			HostDispose();
		}

		protected void InitializeComponent()
		{
			ServiceName = "SabreToothWS";
		}

		protected void HostDispose()
		{
			if (host != null)
			{
				// Close throws on a faulted host, as after a failed open, so that one is aborted
				// instead.
				if (host.State == CommunicationState.Faulted)
				{
					host.Abort();
				}
				else
				{
					host.Close();
				}
				host = null;
			}
		}
	}
}
