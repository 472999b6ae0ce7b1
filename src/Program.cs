/*
 * Hands STService to the Windows service runtime, which blocks until the service stops; any
 * exception that escapes is written to the event log.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceProcess;

namespace SabreToothWS
{
	internal class Program
	{
		protected static ServiceHost host;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		private static void Main(string[] args)
		{
			try
			{
				ServiceBase.Run(new ServiceBase[] { new STService() });
			}
			catch (Exception e)
			{
				EventLog.WriteEntry("SabreToothWS", e.ToString(), EventLogEntryType.Error);
			}
		}
	}
}
