/*
 * Checks that clicking button1 sets frmDetalle.Respuesta to true, clicking button2 sets it to
 * false, and either click hides the form.
 */
using System.Windows.Forms;
using Xunit;

namespace Kiosco3190.Tests
{
	public class frmDetalleTests
	{
		[Theory]
		[InlineData("button1",true)]
		[InlineData("button2",false)]
		public void Botones_FijanRespuestaYOcultan(string boton,bool respuesta)
		{
			using(frmDetalle _frm=new frmDetalle())
			{
				// Respuesta starts at the opposite value, so the assertion shows that the click
				// set it.
				_frm.Respuesta=!respuesta;
				_frm.Show();
				((Button)_frm.Controls[boton]).PerformClick();
				Assert.Equal(respuesta,_frm.Respuesta);
				Assert.False(_frm.Visible);
			}
		}
	}
}
