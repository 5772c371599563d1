/*
 * SOAP client for the Consulta operation. Consulta passes the request string as the single
 * wrapped, literal parameter to SoapHttpClientProtocol.Invoke and returns the first reply value as
 * a string.
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Kiosco3190.ConsultaSimple
{
	/// <summary>
	/// Client of the query web service ConsultaSimple.asmx (SOAP 1.1, document/literal).
	/// </summary>
	[WebServiceBinding(Name="ConsultaSimpleSoap", Namespace="http://tempuri.org/")]
	public class ConsultaSimple : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/Consulta", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public string Consulta(string peticion)
		{
			object[] _resultados=this.Invoke("Consulta",new object[] {peticion});
			// Invoke returns the reply's values in order, so index 0 is ConsultaResult.
			return ((string)(_resultados[0]));
		}
	}
}
