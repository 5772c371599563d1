namespace Kiosco3190
{
	/// <summary>
	/// Settings read by frmMain.LeerParametros from the config file.
	/// </summary>
	public class Global
	{
		public static bool MuestraVideo;
		public static int TiempoExposicion;
	}
}
