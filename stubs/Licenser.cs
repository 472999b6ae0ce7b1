// Stand-in for the licence server: the licensing logic behind this host is not part of this
// code. It refuses every key.
using System.ServiceModel;

namespace SabreToothWS
{
	[ServiceContract]
	public class Licenser
	{
		/// <summary>
		/// Always refuses: no key is licensed by this stand-in.
		/// </summary>
		[OperationContract]
		public bool IsLicensed(string key)
		{
			return false;
		}
	}
}
