// Stand-in for the query server, which can't be had: serves the SOAP method Consulta at
// /ServidorKiosco/ConsultaSimple.asmx and answers each code from productos.xml beside it.
using System.ServiceModel;
using System.Xml;
using SoapCore;

WebApplicationBuilder _builder=WebApplication.CreateBuilder(args);
_builder.Services.AddSoapCore();
_builder.Services.AddSingleton<ConsultaSimple>();
WebApplication _app=_builder.Build();
((IApplicationBuilder)_app).UseSoapEndpoint<ConsultaSimple>("/ServidorKiosco/ConsultaSimple.asmx",new SoapEncoderOptions(),SoapSerializer.XmlSerializer);
_app.Run();

[ServiceContract(Namespace="http://tempuri.org/")]
public class ConsultaSimple
{
	/// <summary>
	/// Answers the Etiqueta elements of the product whose codigo is the request's Identificacion,
	/// or the empty string for an unknown code.
	/// </summary>
	[OperationContract]
	public string Consulta(string peticion)
	{
		XmlDocument _pet=new XmlDocument();
		_pet.LoadXml(peticion);
		string _codigo=_pet.GetElementsByTagName("Identificacion")[0].InnerText;
		XmlDocument _productos=new XmlDocument();
		_productos.Load(Path.Combine(AppContext.BaseDirectory,"productos.xml"));
		foreach(XmlElement _producto in _productos.GetElementsByTagName("Producto"))
		{
			if(_producto.GetAttribute("codigo")==_codigo)
			{
				return "<Respuesta>"+_producto.InnerXml+"</Respuesta>";
			}
		}
		return "";
	}
}
