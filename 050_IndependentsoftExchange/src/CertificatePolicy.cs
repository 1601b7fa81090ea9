using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// Used through the ServicePoint certificate policy hook to decide whether a server certificate
	/// is accepted.
	/// </summary>
	internal class CertificatePolicy: ICertificatePolicy
	{
        public CertificatePolicy()
		{
		}

		#region ICertificatePolicy Members

		///<summary>
		///Accepts the certificate only when no validation problem was reported.
		///</summary>

		public bool CheckValidationResult(ServicePoint sp, X509Certificate cert, WebRequest req, int problem)
		{
			// A non-zero problem code is any reported validation failure, and it causes rejection.
			return problem == 0;
		}
		#endregion
	}
}
