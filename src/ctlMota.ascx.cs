using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

using tfcSocket;

namespace tfcWeb
{

	/// <summary>
	///		Control que mostra les lectures de l'estació i permet executar-hi accions.
	/// </summary>
	public class ctlMota : UserControl
	{

		protected Anthem.Label lblNom;
		protected Anthem.Label lblId;

		/// <summary>
		/// Text "Temperatura"
		/// </summary>
		protected Label lblTemperatura;

		/// <summary>
		/// Valor de la temperatura
		/// </summary>
		protected Anthem.Label txtTemperatura;

		/// <summary>
		/// Hora de l'última lectura de temp.
		/// </summary>
		protected Anthem.Label txtHoraTemp;

		/// <summary>
		/// Botó que obre/tanca la reixa
		/// </summary>
		protected Anthem.Button btnAccio1;
		protected Anthem.Image imgAccio1;

		/// <summary>
		/// Text "Llum"
		/// </summary>
		protected Label lblLlum;

		/// <summary>
		/// Nivell de llum
		/// </summary>
		protected Anthem.Label txtLlum;

		/// <summary>
		/// Hora de l'última lectura de llum
		/// </summary>
		protected Anthem.Label txtHoraLlum;

		/// <summary>
		/// Botó que obre/tanca la gallineta
		/// </summary>
		protected Anthem.Button btnAccio2;
		protected Anthem.Image imgAccio2;

		/// <summary>
		/// Text "Nivell de bateria:"
		/// </summary>
		protected Label lblBateria;

		/// <summary>
		/// Valor de la bateria
		/// </summary>
		protected Anthem.Label txtBateria;

		/// <summary>
		/// Hora de l'última lectura de bateria
		/// </summary>
		protected Anthem.Label txtHoraBat;

		/// <summary>
		/// Text "TXT rebut:"
		/// </summary>
		protected Label lblMessage;

		/// <summary>
		/// Raw text from the station,
		/// </summary>
		protected Anthem.Label lblMsg;
		protected Anthem.Timer tmrMota;

		


		protected void Page_Load(object sender, EventArgs e)
		{
			// The timer is re-armed on every load so polling carries on after each callback.
			tmrMota.Interval	= 2000; // Cada 2 segons
			tmrMota.Enabled = true;
		}


		/// <summary>
		/// Returns 0 for null, empty or malformed text and on overflow, so a bad reading looks the
		/// same as a real zero.
		/// </summary>
		public static int TextToInt32(string text)
		{
				
			int i = 0;

			try
			{
				i = Convert.ToInt32(text);
			}
			catch (System.Exception)
			{
				i = 0;
			}
			return i;

		} // TextToInt32(.)


		/// <summary>
		/// Same fallback as TextToInt32: any conversion failure yields 0.
		/// </summary>
		public static double TextToDouble(string text)
		{
				
			double d = 0;

			try
			{
				d = Convert.ToDouble(text);
			}
			catch (System.Exception)
			{
				d = 0;
			}
			return d;

		} // TextToDouble(.)
		

		/// <summary>
		/// Each tick clears every field before polling, so if the station or a reading is missing
		/// the field stays blank instead of showing stale data.
		/// </summary>
		protected void tmrMota_Tick(object sender, EventArgs e)
		{
			// Netegem els camps per evitar que es mostrin les dades del anterior poll.
			txtTemperatura.Text = "";
			txtHoraTemp.Text = "";
			txtLlum.Text = "";
			txtHoraLlum.Text = "";
			txtBateria.Text = "";
			txtHoraBat.Text = "";
			lblMsg.Text = "";
            lblId.Text = "101";
			
			// Fem el poll
			// 1)Actualitzem les etiquetes
			txtTemperatura.UpdateAfterCallBack = true;
			txtHoraTemp.UpdateAfterCallBack = true;
			txtLlum.UpdateAfterCallBack = true;
			txtHoraLlum.UpdateAfterCallBack = true;
			txtBateria.UpdateAfterCallBack = true;
			txtHoraBat.UpdateAfterCallBack = true;
			lblMsg.UpdateAfterCallBack = true;
            lblId.UpdateAfterCallBack = true; 
			// 2)Preparem els botons per actualitzar-los més tard (si cal)
			btnAccio1.UpdateAfterCallBack = true;
			imgAccio1.UpdateAfterCallBack = true;
			btnAccio2.UpdateAfterCallBack = true;
			imgAccio2.UpdateAfterCallBack = true;

			// Recuperem l'string del objecte remot
			string strURL = ConfigurationManager.AppSettings["RemoteObjectServer"].ToString();
			
			// Instanciem l'objecte
			tfcSocket.cTFCmanager ObjectTFCmanager = (tfcSocket.cTFCmanager)Activator.GetObject(typeof(tfcSocket.cTFCmanager), strURL);

			// Activator.GetObject builds a proxy without contacting the server, so an unreachable
			// server surfaces as an exception on the first remote call rather than as null here.
			if( ObjectTFCmanager != null )
			{
				// Station id 101 must match the id shown in lblId.
				cStation s = ObjectTFCmanager.getStation(101);

				if( s != null )
				{
					// Mostrem el que ha entrat per la estació (per test)
					lblMsg.Text = HttpUtility.HtmlEncode( s.LastXML );

					// Recuperem el valor de la temperatura (Última Lectura)
					cLectura t = s.getLectura( enTFCmessageType.eQueryAnswerTemperature );
					if( t != null )
					{
						// Readings arrive as integer hundredths, so "2345" shows as 23.45 ºC;
						// unparsable text shows as 0.00.
						double temp = TextToDouble(t.Dades) / 100;
						txtTemperatura.Text = temp.ToString("#0.00") + " ºC";
						// Mostrem també la data/hora de la lectura de la temperatura (per test)
						txtHoraTemp.Text = t.Moment.ToString("dd-MM-yyyy HH:mm:ss");
					}

					// Recuperem el valor del nivell de llum (Última Lectura)
					t = s.getLectura( enTFCmessageType.eQueryAnswerLlum );
					if( t != null )
					{
						// Levels outside 0..4 leave txtLlum empty, since it was cleared above;
						// unparsable text is read as 0, "Nula".
						switch( TextToInt32(t.Dades) )
						{
							case 0:
								txtLlum.Text = "Nula";
								break;
							case 1:
								txtLlum.Text = "Escasa";
								break;
							case 2:
								txtLlum.Text = "Normal";
								break;
							case 3:
								txtLlum.Text = "Bona";
								break;
							case 4:
								txtLlum.Text = "Molt alta";
								break;
						}
						// Mostrem també la data/hora de la lectura del nivell de llum (per test)
						txtHoraLlum.Text = t.Moment.ToString("dd-MM-yyyy HH:mm:ss");
					}

					// Recuperem el valor del nivell de bateria (Última Lectura)
					t = s.getLectura( enTFCmessageType.eQueryAnswerBateria );
					if( t != null )
					{
						// Battery uses the same hundredths scale: "1210" shows as 12.10 V.
						double bat = TextToDouble(t.Dades) / 100;
						txtBateria.Text = bat.ToString("#0.00") + " V";
						// Mostrem també la data/hora de la lectura del nivell de batería (per test)
						txtHoraBat.Text = t.Moment.ToString("dd-MM-yyyy HH:mm:ss");
					}

					DateTime OpenInstant = DateTime.MinValue;
					DateTime CloseInstant = DateTime.MinValue;

					t = s.getLectura( enTFCmessageType.eQueryAnswerOpenReja );
					if( t != null )
						OpenInstant = t.Moment;
					t = s.getLectura( enTFCmessageType.eQueryAnswerCloseReja );
					if( t != null )
						CloseInstant = t.Moment;

					// Si l'obertura és posterior al tancament, vol dir que la reixa està oberta, si no, està tancada.
					// Actualitzem el botó i la imatge que correspongui segons l'última acció
					if( (OpenInstant != DateTime.MinValue) && 
						(OpenInstant > CloseInstant) )
					{
						btnAccio1.Enabled = false;		// Desactivem el botó (posicions finals)
						imgAccio1.ImageUrl = "img/btnRed.png";
					}
					else
					{
						btnAccio1.Enabled = true;
						imgAccio1.ImageUrl = "img/btnGreen.png";
					}

					// Reset both instants so the second device is not judged by the first device's
					// times.
					OpenInstant = DateTime.MinValue;
					CloseInstant = DateTime.MinValue;

					t = s.getLectura( enTFCmessageType.eQueryAnswerOpenGallineta );
					if( t != null )
						OpenInstant = t.Moment;
					t = s.getLectura( enTFCmessageType.eQueryAnswerCloseGallineta );
					if( t != null )
						CloseInstant = t.Moment;

					// Si l'obertura és posterior al tancament, vol dir que la gallineta està oberta, si no, està tancada.
					// Actualitzem el botó i la imatge que correspongui segons l'última acció
					if( (OpenInstant != DateTime.MinValue) &&
						(OpenInstant > CloseInstant) )
					{
						btnAccio2.Enabled = false;		// Desactivem el botó (posicions finals)
						imgAccio2.ImageUrl = "img/btnRed.png";
					}
					else
					{
						btnAccio2.Enabled = true;
						imgAccio2.ImageUrl = "img/btnGreen.png";
					}

				} // if station != null
			} // if tfcManager != null
			

		} // tmrMota_Tick(.)

		
		/// <summary>
		/// Shared click handler for both action buttons; sender picks which remote action runs.
		/// </summary>
		protected void btnAccio_Click(object sender, EventArgs e)
		{
			// Recuperem l'string del objecte remot
			string strURL = ConfigurationManager.AppSettings["RemoteObjectServer"].ToString();
			
			// Instanciem l'objecte
			tfcSocket.cTFCmanager ObjectTFCmanager = (tfcSocket.cTFCmanager)Activator.GetObject(typeof(tfcSocket.cTFCmanager), strURL);

			// Si l'objecte no està "viu", sortim
			if( ObjectTFCmanager == null )
				return;

			// Comprobem que control és el que envia el event
			if( sender == btnAccio1 )
			{
				btnAccio1.UpdateAfterCallBack = true;
				imgAccio1.UpdateAfterCallBack = true;
				// The button is disabled and shown red at once; the next tick re-enables it unless
				// the station reports the device opened.
				btnAccio1.Enabled = false;		// Desactivem el botó (operació temporal)
				imgAccio1.ImageUrl = "img/btnRed.png";
				ObjectTFCmanager.doAction1();
			}
			else if( sender == btnAccio2 )
			{
				btnAccio2.UpdateAfterCallBack = true;
				imgAccio2.UpdateAfterCallBack = true;
				btnAccio2.Enabled = false;		// Desactivem el botó (operació temporal)
				imgAccio2.ImageUrl = "img/btnRed.png";
				ObjectTFCmanager.doAction2();
			}
			
		} // btnAccio_Click(.)
		
		
} // class ctlMota
} // namespace tfcWeb
