using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Independentsoft.Exchange
{
	/// <summary>
	/// The server certificate check of the old System.Net (no longer in .NET): CertificatePolicy implements it.
	/// </summary>
	internal interface ICertificatePolicy
	{
		bool CheckValidationResult(ServicePoint servicePoint, X509Certificate certificate, WebRequest request, int certificateProblem);
	}
}
