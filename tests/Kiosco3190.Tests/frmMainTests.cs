/*
 * Drives frmMain as a scanner would. Abrir rewrites Kiosco3190.exe.config beside the assembly
 * before each form is created, and Escanear sends key presses through OnKeyUp. Respondedor answers
 * SOAP requests from an HttpListener on a free loopback port. Dispose restores the original config
 * after each test. Tests run one at a time because they share that file and Global's static
 * fields.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace Kiosco3190.Tests
{
	public class frmMainTests : IDisposable
	{
		/// <summary>
		/// CodeBase is a file URI, and LocalPath turns it into a plain path whose folder holds the
		/// exe and its config.
		/// </summary>
		static string _carpeta=Path.GetDirectoryName(new Uri(typeof(frmMain).Assembly.CodeBase).LocalPath);
		static string _rutaConfig=Path.Combine(_carpeta,"Kiosco3190.exe.config");
		/// <summary>
		/// This is read once, when the class loads, so every Dispose restores the content that was
		/// there before the first test.
		/// </summary>
		static string _configOriginal=File.ReadAllText(_rutaConfig);

		public void Dispose()
		{
			File.WriteAllText(_rutaConfig,_configOriginal);
		}

		static frmMain Abrir(string server,string video)
		{
			// TiempoExposicion is fixed at 3, which is why the lookup test waits 3.5 seconds for
			// the idle prompt.
			File.WriteAllText(_rutaConfig,"<configuration><appSettings><add key=\"Server\" value=\""+server+"\" /><add key=\"TiempoExposicion\" value=\"3\" /><add key=\"MuestraVideo\" value=\""+video+"\" /></appSettings></configuration>");
			frmMain _form=new frmMain();
			_form.Show();
			return _form;
		}

		/// <summary>
		/// Types the code and Return into the form, as the scanner does.
		/// </summary>
		static void Escanear(frmMain form,string codigo)
		{
			// OnKeyUp is protected, so it is reached through reflection.
			MethodInfo _onKeyUp=typeof(Control).GetMethod("OnKeyUp",BindingFlags.NonPublic|BindingFlags.Instance);
			// The casts rely on Keys values matching the characters: '7' (55) is Keys.D7, and the
			// appended "\r" (13) is Keys.Return, which ends the code.
			foreach(char _c in codigo+"\r")
			{
				_onKeyUp.Invoke(form,new object[] {new KeyEventArgs((Keys)_c)});
			}
		}

		static Control Panel(frmMain form)
		{
			return form.Controls["panelDatos"];
		}

		/// <summary>
		/// Answers each SOAP request on loopback with the given reply, and keeps the request and
		/// the message on screen while it was answered.
		/// </summary>
		class Respondedor
		{
			public string Server;
			public string Peticion;
			public string TextoEnPantalla;
			public frmMain Form;
			HttpListener _listener=new HttpListener();

			public Respondedor(string respuesta)
			{
				Server="127.0.0.1:"+PuertoLibre();
				_listener.Prefixes.Add("http://"+Server+"/");
				_listener.Start();
				// The thread is a background thread, so its endless GetContext loop does not keep
				// the test process alive.
				new Thread(()=>
				{
					while(true)
					{
						HttpListenerContext _ctx=_listener.GetContext();
						Peticion=new StreamReader(_ctx.Request.InputStream).ReadToEnd();
						// This runs on the listener thread while the form is still waiting for the
						// reply, so it captures the text shown during the call. Form must be set
						// before scanning.
						TextoEnPantalla=Panel(Form).Controls["lblDescripcion"].Text;
						// Escape turns the reply's markup into text inside ConsultaResult, and the
						// client unescapes it back into the original XML string.
						byte[] _b=Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><ConsultaResponse xmlns=\"http://tempuri.org/\"><ConsultaResult>"+SecurityElement.Escape(respuesta)+"</ConsultaResult></ConsultaResponse></soap:Body></soap:Envelope>");
						_ctx.Response.ContentType="text/xml; charset=utf-8";
						_ctx.Response.ContentLength64=_b.Length;
						_ctx.Response.OutputStream.Write(_b,0,_b.Length);
						_ctx.Response.Close();
					}
				}) {IsBackground=true}.Start();
			}
		}

		static int PuertoLibre()
		{
			// Port 0 lets the system pick a free port. Stopping the listener releases it, so a
			// later bind can use it, or a connection to it can find nothing listening.
			TcpListener _l=new TcpListener(IPAddress.Loopback,0);
			_l.Start();
			int _puerto=((IPEndPoint)_l.LocalEndpoint).Port;
			_l.Stop();
			return _puerto;
		}

		[Fact]
		public void Inicio_MuestraConsulteAquiConLosParametrosDelConfig()
		{
			// These start opposite to the config's values, so the assertions show that the form
			// loaded them: 3 seconds and no video.
			Global.TiempoExposicion=0;
			Global.MuestraVideo=true;
			using(frmMain _form=new frmMain())
			{
				_form.Show();
				Assert.Equal(3,Global.TiempoExposicion);
				Assert.False(Global.MuestraVideo);
				Assert.Equal("Consulte aquí",Panel(_form).Controls["lblDescripcion"].Text);
			}
		}

		[Fact]
		public void CodigoDeSalida_CierraElKiosco()
		{
			// localhost:1 is not expected to answer. The exit code must close the form on its own.
			frmMain _form=Abrir("localhost:1","NO");
			Escanear(_form,"1111111111116");
			Assert.True(_form.IsDisposed);
		}

		[Theory]
		[InlineData("SI",true)]
		[InlineData("s",true)]
		[InlineData("NO",false)]
		public void MuestraVideo_DecideLaDisposicion(string video,bool muestra)
		{
			// The panel moves beside the browser only when videos.html is found beside the exe.
			// Mono's WebBrowser has no engine, so its Url stays empty and is not checked.
			using(frmMain _form=Abrir("localhost:1",video))
			{
				WebBrowser _web=(WebBrowser)_form.Controls["web1"];
				Assert.Equal(muestra,_web.Visible);
				// With video shown, the panel sits at x=505 and is 295 wide. Otherwise it starts
				// at 0 and fills the form's width.
				Assert.Equal(muestra?505:0,Panel(_form).Left);
				Assert.Equal(muestra?295:_form.Width,Panel(_form).Width);
			}
		}

		[Fact]
		public void Consulta_EnviaElCodigoYDibujaLaRespuesta()
		{
			string _imagen=Path.Combine(_carpeta,"prueba.png");
			// The 4x4 bitmap is saved beside the exe so that the relative imagen="prueba.png"
			// resolves. falta.png does not exist.
			new Bitmap(4,4).Save(_imagen);
			Respondedor _resp=new Respondedor("<Respuesta><Etiqueta valor=\"Yerba\" x=\"5\" y=\"10\" ancho=\"200\" alto=\"40\" fuente=\"Arial;1;24\" alineacionHorizontal=\"2\" /><Etiqueta imagen=\"prueba.png\" x=\"1\" y=\"2\" ancho=\"30\" alto=\"30\" /><Etiqueta imagen=\"falta.png\" /></Respuesta>");
			using(frmMain _form=Abrir(_resp.Server,"NO"))
			{
				_resp.Form=_form;
				Escanear(_form,"7790001000011");
				// The request XML travels escaped inside the SOAP body, hence the &lt; entities.
				Assert.Contains("&lt;Consulta&gt;&lt;Identificacion&gt;7790001000011&lt;/Identificacion&gt;&lt;/Consulta&gt;",_resp.Peticion);
				Assert.Equal("Consultando datos ...",_resp.TextoEnPantalla);
				Label _l=(Label)Panel(_form).Controls["etiqueta_1"];
				Assert.Equal("Yerba",_l.Text);
				Assert.True(_l.Font.Bold);
				// "Arial;1;24" is expected to give a bold font of size 24, and
				// alineacionHorizontal 2 to give TopRight.
				Assert.Equal(24,_l.Font.Size);
				Assert.Equal(ContentAlignment.TopRight,_l.TextAlign);
				Assert.IsType<PictureBox>(Panel(_form).Controls["picLogo1"]);
				// Two controls means the Etiqueta with the missing image adds nothing, and the
				// prompt label is gone.
				Assert.Equal(2,Panel(_form).Controls.Count);
				// The idle prompt returns after three seconds, and the next lookup disposes the
				// last reply's controls and its picture's bitmap.
				PictureBox _pic=(PictureBox)Panel(_form).Controls["picLogo1"];
				Image _bmp=_pic.Image;
				DateTime _fin=DateTime.Now.AddSeconds(3.5);
				while(DateTime.Now<_fin)Application.DoEvents();
				Assert.Equal("Consulte aquí",Panel(_form).Controls["lblDescripcion"].Text);
				Escanear(_form,"7790001000011");
				Assert.True(_l.IsDisposed);
				Assert.True(_pic.IsDisposed);
				// Reading Width from a disposed GDI+ image throws ArgumentException, which proves
				// the bitmap was disposed.
				Assert.Throws<ArgumentException>(()=>_bmp.Width);
			}
			File.Delete(_imagen);
		}

		[Fact]
		public void Consulta_MuestraLosErrores()
		{
			// An empty reply is expected to show the no-response message in OrangeRed.
			Respondedor _resp=new Respondedor("");
			using(frmMain _form=Abrir(_resp.Server,"NO"))
			{
				_resp.Form=_form;
				Escanear(_form,"1");
				Label _l=(Label)Panel(_form).Controls["lblDescripcion"];
				Assert.Equal("No se pudo obtener respuesta del servidor",_l.Text);
				Assert.Equal(Color.OrangeRed,_l.ForeColor);
			}
			// A free port with nothing listening makes the connection fail, which is expected to
			// show a non-empty message in Red.
			using(frmMain _form=Abrir("127.0.0.1:"+PuertoLibre(),"NO"))
			{
				Escanear(_form,"1");
				Label _l=(Label)Panel(_form).Controls["lblDescripcion"];
				Assert.NotEqual("",_l.Text);
				Assert.Equal(Color.Red,_l.ForeColor);
			}
		}
	}
}
