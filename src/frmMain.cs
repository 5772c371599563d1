/*
 * Runs a full-screen lookup screen: it reads settings from the executable's config file, lays out
 * a white panel beside an optional video page, and collects typed characters until Return. Each
 * code is sent as an XML request to the ConsultaSimple service on the configured server, and the
 * Etiqueta elements in the reply are drawn in the panel as labels and pictures. A timer is stopped
 * during each query and restarted afterward, and one interval later it resets the panel to a
 * prompt.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;

namespace Kiosco3190
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelDatos;
		private System.Windows.Forms.WebBrowser web1;
		private System.Windows.Forms.Label lblDescripcion;
		/// <summary>
		/// Created in frmMain_Load with a 3-second interval; the tick handler disables it, so it
		/// fires once each time it is enabled.
		/// </summary>
		private Timer _timer;
		/// <summary>
		/// Characters typed since the last Return or panel reset.
		/// </summary>
		string _codigo="";
		/// <summary>
		/// Host from the Server config key, placed into the service URL.
		/// </summary>
		string _server="";
		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor=Color.White;
			// Runs in the constructor, before Load, so settings and layout exist before the first
			// prompt is drawn.
			CargarPaginas();
		}
		
		/// <summary>
		/// Settings are read first because MuestraVideo picks the layout. With video, the browser
		/// keeps the left strip and the panel takes the rest of the 800-wide form: with a 500-wide
		/// browser and a 5-pixel gap, the panel starts at x=505 and is 295 wide. Without video, the
		/// panel fills the form and the browser is hidden.
		/// </summary>
		private void CargarPaginas()
		{
			try
			{
				this.Width=800;
				this.Height=400;
				LeerParametros();
				if(Global.MuestraVideo)
				{
					if(!File.Exists(GetAppPath()+"\\\\videos.html"))
					{
						MessageBox.Show("No existe "+GetAppPath()+"\\\\videos.html");
					}
					else
					{
						int _separa=5;
						panelDatos.Top=0;
						panelDatos.Left=this.web1.Width+_separa;
						panelDatos.Width=this.Width-(this.web1.Width+_separa);
						panelDatos.Height=this.Height;
						Uri _url=new Uri(GetAppPath()+"\\\\videos.html");
						web1.Url=_url;
						web1.Anchor=AnchorStyles.Top;
					}
				}
				else
				{
					panelDatos.Top=0;
					panelDatos.Left=0;
					panelDatos.Width=this.Width;
					panelDatos.Height=this.Height;
					web1.Visible=false;
				}
			}
			catch(Exception ex)
			{
				GrabaLog("CargarPaginas - "+ex.Message);
			}
		}

		/// <summary>
		/// KeyPreview lets the form see keys first. Each key is appended as its KeyValue cast to
		/// char, which yields the typed character for digits and upper-case letters; Return ends
		/// the code and Escape is swallowed.
		/// </summary>
		private void frmMain_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if(e.KeyCode==Keys.Return)
				{
					string _cod=_codigo;
					// Cleared before acting, so the next code starts empty even if the lookup
					// fails.
					_codigo="";
					// One fixed code closes the form instead of being looked up.
					if (_cod.Equals("1111111111116"))
					{
						Salir();
					}
					else
					{
						MostrarDatosProducto(_cod);
					}
					e.Handled=true;
				}
				else if(e.KeyCode==Keys.Escape)
				{
					e.Handled=true;
				}
				else
				{
					_codigo=_codigo+(char)e.KeyValue;
					e.Handled=true;
				}
			}
			catch(Exception ex)
			{
				GrabaLog("frmMain_KeyUp - "+ex.Message.ToString());
			}
		}

		private void Salir()
		{
			try
			{
				this.Close();
			}
			catch(Exception ex)
			{
				GrabaLog("Salir - "+ex.Message.ToString());
			}
		}

		private void txtCodigo_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		
		/// <summary>
		/// Appends one line to Log.txt beside the executable; write errors are swallowed, so
		/// logging never throws into the caller.
		/// </summary>
		private void GrabaLog(string mensaje)
		{
			try
			{
				StreamWriter _sw=new StreamWriter(GetAppPath()+"\\Log.txt",true);
				_sw.WriteLine(mensaje);
				_sw.Close();
			}
			catch(Exception ex)
			{
			}
		}

		private string GetAppPath()
		{
			// CodeBase is a URI, so it is turned into a local path before its directory is taken.
			return (System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath));
		}

		/// <summary>
		/// Hides the browser, and button2_Click shows it again; neither does anything unless video
		/// mode is on.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(Global.MuestraVideo)
				{
					web1.Hide();
				}
			}
			catch(Exception ex)
			{
				GrabaLog("button1_click - "+ex.Message.ToString());
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(Global.MuestraVideo)
				{
					web1.Refresh();
					web1.Show();
				}
			}
			catch(Exception ex)
			{
				GrabaLog("button2_click - "+ex.Message.ToString());
			}
		}
		
		/// <summary>
		/// Returns the panel to the idle prompt. The last PictureBox found is kept and all other
		/// controls are disposed. A new centered label replaces lblDescripcion, so later status
		/// text goes to it.
		/// </summary>
		private void LimpiarDatos()
		{
			try
			{
				PictureBox _pb = null;
				_codigo="";
				foreach(Control _c in panelDatos.Controls)
				{
					if (_c.GetType().ToString().Equals("System.Windows.Forms.PictureBox"))
					{
						_pb=(PictureBox)_c;							
					}
				}
				LiberarControles(_pb);
				panelDatos.Controls.Clear();
				if(_pb!=null)panelDatos.Controls.Add(_pb);
				Label _l2=new Label();
				// On a 400-high panel the label spans y=160 to 200 and ends at the vertical
				// middle.
				_l2.Location=new Point(0,panelDatos.Height/2-40);
				_l2.Name="lblDescripcion";
				_l2.Text="Consulte aquí";
				_l2.Width=panelDatos.Width;
				_l2.Height=40;
				_l2.Font=new Font("Tahoma",20,FontStyle.Regular);
				_l2.ForeColor=Color.Black;
				_l2.BackColor=Color.White;
				_l2.TextAlign=ContentAlignment.TopCenter;
				panelDatos.Controls.Add(_l2);
				lblDescripcion=_l2;
				panelDatos.Refresh();
			}
			catch(Exception ex)
			{
				GrabaLog("LimpiarDatos - "+ex.Message.ToString());
			}
		}

		/// <summary>
		/// Disposes every control in the panel but the one kept, and the pictures' bitmaps, so
		/// their handles and image files are released.
		/// </summary>
		private void LiberarControles(Control _conservar)
		{
			// Walks backwards because disposing a child also removes it from the panel's
			// collection, which would shift later indices.
			for(int _i=panelDatos.Controls.Count-1;_i>=0;_i--)
			{
				Control _c=panelDatos.Controls[_i];
				if(_c!=_conservar)
				{
					// The image is taken before the control is disposed, so the bitmap can then be
					// disposed separately.
					Image _imagen=(_c is PictureBox)?((PictureBox)_c).Image:null;
					_c.Dispose();
					if(_imagen!=null)_imagen.Dispose();
				}
			}
		}

		private void lblMensaje_ParentChanged(object sender, System.EventArgs e)
		{
		}

		private void lblPrecio_ParentChanged(object sender, System.EventArgs e)
		{
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			try
			{
				_timer=new Timer();
				_timer.Interval=3000;
				_timer.Enabled=false;
				_timer.Tick+=new EventHandler(_timer_Tick);
				// Enabled only after the handler is attached.
				_timer.Enabled=true;
				LimpiarDatos();
			}
			catch(Exception ex)
			{
				GrabaLog("frmMain_Load - "+ex.Message);
			}
		}
		/// <summary>
		/// The timer is stopped so the panel is not reset mid-query, and the finally block restarts
		/// it, so any result or error clears one interval later. The service call has a 5-second
		/// timeout. An empty reply or any exception, including XML that does not parse, ends in an
		/// error message.
		/// </summary>
		private void MostrarDatosProducto(string codigo)
		{
			try
			{


				_timer.Enabled=false;
				lblDescripcion.Text="Consultando datos ...";
				lblDescripcion.Refresh();

				string _pet="";
					_pet="<Consulta>";
					_pet=_pet+"<Identificacion>";
					_pet=_pet+codigo;
					_pet=_pet+"</Identificacion>";
					_pet=_pet+"</Consulta>";

				string _urlServer="http://"+(_server)+"/ServidorKiosco/ConsultaSimple.asmx";
				
				GrabaLog("serverconsulta="+_urlServer);
				ConsultaSimple.ConsultaSimple _wsc=new ConsultaSimple.ConsultaSimple();
				_wsc.Url=_urlServer;
				_wsc.Timeout=5000;
				GrabaLog("strenvio="+_pet);
				string _resp=_wsc.Consulta(_pet);
				lblDescripcion.Text="";
				lblDescripcion.Refresh();
				// Everything in the panel, pictures included, is disposed before the reply is
				// drawn.
				LiberarControles(null);
				panelDatos.Controls.Clear();
				GrabaLog("respuesta="+_resp);
				if(_resp=="")
				{
					MostrarMensajeError("No se pudo obtener respuesta del servidor",Color.OrangeRed);
				}
				else
				{
					
					XmlDocument _xmlresp=new XmlDocument();
					_xmlresp.LoadXml(_resp);
					XmlNodeList _nlEtiquetas=_xmlresp.GetElementsByTagName("Etiqueta");
					
					int _contlabel=0;
					int _contpic=0;
					if(_nlEtiquetas.Count>0)
					{
						foreach(XmlElement _nodoEtiqueta in _nlEtiquetas)
						{
							// A non-empty imagen attribute makes the element a picture; otherwise
							// it becomes a label.
							bool _esimagen=(_nodoEtiqueta.GetAttribute("imagen")==""?false:true);
							string _rutaimagen=_nodoEtiqueta.GetAttribute("imagen");
							int _ancho=cInt(_nodoEtiqueta.GetAttribute("ancho"));
							int _alto=cInt(_nodoEtiqueta.GetAttribute("alto"));
							int _posx=cInt(_nodoEtiqueta.GetAttribute("x"));
							int _posy=cInt(_nodoEtiqueta.GetAttribute("y"));
							if(!_esimagen)
							{
								
								_contlabel++;
								// fuente is name;bold;size. For example, "Tahoma;1;18" gives
								// Tahoma 18 bold, and any second field other than "0" means bold.
								// Fewer than three parts keeps Arial 20 regular.
								string[] _fuente=_nodoEtiqueta.GetAttribute("fuente").Split(';');
								string _fuentename="Arial";
								int _fontsize=20;
								bool _fontbold=false;
								if(_fuente.Length>=3)
								{
									_fuentename=_fuente[0];
									_fontsize=cInt(_fuente[2]);
									_fontbold=(_fuente[1]=="0"?false:true);
								}
								int _fontcolor=Color.Black.ToArgb();
								int _backcolor=Color.White.ToArgb();
								int _horalign=cInt(_nodoEtiqueta.GetAttribute("alineacionHorizontal"));
								
									
								Label _l2=new Label();
								_l2.Location=new Point(_posx,_posy);
								_l2.Name="etiqueta_"+_contlabel;
								_l2.Text=_nodoEtiqueta.GetAttribute("valor");
								_l2.Width=_ancho;
								_l2.Height=_alto;
								_l2.Font=new Font(_fuentename,_fontsize,(_fontbold?FontStyle.Bold:FontStyle.Regular));
								_l2.ForeColor=Color.FromArgb(_fontcolor);
								_l2.BackColor=Color.FromArgb(_backcolor);
								_l2.TextAlign=ContentAlignment.TopLeft;
								// 0, 1 and 2 mean left, center and right; any other value keeps
								// the TopLeft set above.
								switch(_horalign)
								{
									case 0:
										_l2.TextAlign=ContentAlignment.TopLeft;
										break;
									case 1:
										_l2.TextAlign=ContentAlignment.TopCenter;
										break;
									case 2:
										_l2.TextAlign=ContentAlignment.TopRight;
										break;
								}
								panelDatos.Controls.Add(_l2);   
							}
							else
							{
								_contpic++;
								PictureBox _pic=new PictureBox();
								_pic.Left=_posx;
								_pic.Top=_posy;
								_pic.Width=_ancho;
								_pic.Height=_alto;
								_pic.Name="picLogo"+_contpic;
								_pic.SizeMode=PictureBoxSizeMode.StretchImage;
								// The picture is added only when its file exists under the
								// application directory.
								if(File.Exists(GetAppPath()+"\\"+_rutaimagen))
								{
									_pic.Image=new Bitmap(Path.Combine(GetAppPath(),_rutaimagen));
									panelDatos.Controls.Add(_pic);
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				GrabaLog(ex.Message);
				MostrarMensajeError(ex.Message,Color.Red);
			}
			finally
			{
				GrabaLog("Se habilito el timer");
				_timer.Enabled=true;
			}
		}
		
		/// <summary>
		/// Returns 0 whenever conversion fails: "42" gives 42, while "", "4.5" or a value beyond
		/// Int32 range gives 0.
		/// </summary>
		private int cInt(string texto)
		{
			try
			{
				return(Convert.ToInt32(texto));
			}
			catch(Exception ex)
			{
				return(0);
			}
		}

		/// <summary>
		/// Loads the executable's config file as plain XML and scans every add element; a later
		/// duplicate key overwrites an earlier one. MuestraVideo is true for SI or S in any case. A
		/// non-numeric TiempoExposicion throws, which stops the scan and passes the error to
		/// MostrarMensajeError.
		/// </summary>
		private void LeerParametros()
		{
			try
			{
				XmlDocument _xml=new XmlDocument();
				string _rutaConfig=GetAppPath()+"\\"+GetAppName()+".exe.config";
				_xml.Load(_rutaConfig);
				XmlNodeList _nlParametros=_xml.GetElementsByTagName("add");                     
				if(_nlParametros.Count>0)
				{
					string _key="";
					string _value="";          
					foreach(XmlElement _nodoParametro in _nlParametros)
					{
						_key=_nodoParametro.GetAttribute("key");
						_value=_nodoParametro.GetAttribute("value");
						if(_key=="Server")
						{
							_server=_value;
						}
						if(_key=="TiempoExposicion")
						{
							Global.TiempoExposicion=int.Parse(_value);
						}
						if(_key=="MuestraVideo")
						{
							Global.MuestraVideo=(_value.ToUpper()=="SI"||_value.ToUpper()=="S")?true:false;
						}
					}
				}
				_xml=null;
			}
			catch(Exception ex)
			{
				MostrarMensajeError(ex.Message,Color.Red);
			}
		}
		
		private void _timer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the reset happens once; LimpiarDatos does not restart it.
			_timer.Enabled=false; 
			LimpiarDatos();
		}
		
		private string GetAppName()
		{
			return( Assembly.GetExecutingAssembly().GetName().Name);
		}
		
		/// <summary>
		/// Does the same rebuild as LimpiarDatos with the given text and color but leaves _codigo
		/// alone. It restarts the timer so the message clears one interval later, and it swallows
		/// any error.
		/// </summary>
		public void MostrarMensajeError(string mensaje,Color color)
		{
			try
			{
				PictureBox _pb = null;
				foreach(Control _c in panelDatos.Controls)
				{
					if (_c.GetType().ToString().Equals("System.Windows.Forms.PictureBox"))
					{
						_pb=(PictureBox)_c;							
					}
				}
				LiberarControles(_pb);
				panelDatos.Controls.Clear();
				if(_pb!=null)panelDatos.Controls.Add(_pb);
				Label _l2=new Label();
				_l2.Location=new Point(0,panelDatos.Height/2-40);
				_l2.Name="lblDescripcion";
				_l2.Text=mensaje;
				_l2.Width=panelDatos.Width;
				_l2.Height=40;
				_l2.Font=new Font("Tahoma",20,FontStyle.Regular);
				_l2.ForeColor=color;
				_l2.BackColor=Color.White;
				_l2.TextAlign=ContentAlignment.TopCenter;
				panelDatos.Controls.Add(_l2);
				lblDescripcion=_l2;
				panelDatos.Refresh();
				_timer.Enabled=true;
			}
			catch
			{
			}
		}
	}
}
