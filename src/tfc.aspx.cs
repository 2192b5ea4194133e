using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace tfcWeb
{
	/// <summary>
	/// Pàgina principal que conté el monitor de l'estació.
	/// </summary>
	public class tfc : System.Web.UI.Page
	{
		/// <summary>
		/// Form that hosts the station monitor control; the control does all polling and actions
		/// itself.
		/// </summary>
		protected HtmlForm frmTFC;

		/// <summary>
		/// Control que mostra el monitor de l'estat de la planta
		/// </summary>
		protected ctlMota CtlMota1;
		
		
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
