// Stand-in for the station server, which commands the station's devices and is not here. It serves
// cTFCmanager by .NET Remoting at tcp://localhost:8085/tfcManager and takes station messages, one a
// line, on 127.0.0.1:8086, e.g. <lectura estacio="101" tipus="eQueryAnswerTemperature">2345</lectura>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Xml.Linq;

namespace tfcSocket
{
	public enum enTFCmessageType
	{
		eQueryAnswerTemperature,
		eQueryAnswerLlum,
		eQueryAnswerBateria,
		eQueryAnswerOpenReja,
		eQueryAnswerCloseReja,
		eQueryAnswerOpenGallineta,
		eQueryAnswerCloseGallineta
	}

	/// <summary>
	/// Una lectura: el text tal com l'ha enviat l'estació i quan ha arribat.
	/// </summary>
	[Serializable]
	public class cLectura
	{
		public string Dades;
		public DateTime Moment;
	}

	/// <summary>
	/// Última lectura de cada tipus d'una estació i el seu últim missatge.
	/// </summary>
	[Serializable]
	public class cStation
	{
		public string LastXML;
		// Replaced, never changed, so that a copy being sent to the site stays whole.
		internal Dictionary<enTFCmessageType, cLectura> Lectures = new Dictionary<enTFCmessageType, cLectura>();

		public cLectura getLectura(enTFCmessageType type)
		{
			cLectura l;
			return Lectures.TryGetValue(type, out l) ? l : null;
		}
	}

	public class cTFCmanager : MarshalByRefObject
	{
		static Dictionary<int, cStation> Stations = new Dictionary<int, cStation>();

		public cStation getStation(int id)
		{
			cStation s;
			lock( Stations )
				return Stations.TryGetValue(id, out s) ? s : null;
		}

		// No hi ha cap dispositiu on enviar l'ordre: l'escrivim a la consola.
		public void doAction1()
		{
			Console.WriteLine("doAction1");
		}

		public void doAction2()
		{
			Console.WriteLine("doAction2");
		}

		static void Receive(string line)
		{
			XElement x = XElement.Parse(line);
			int id = (int)x.Attribute("estacio");
			enTFCmessageType type = (enTFCmessageType)Enum.Parse(typeof(enTFCmessageType), (string)x.Attribute("tipus"));
			lock( Stations )
			{
				cStation s;
				if( !Stations.TryGetValue(id, out s) )
					Stations[id] = s = new cStation();
				s.Lectures = new Dictionary<enTFCmessageType, cLectura>(s.Lectures) { [type] = new cLectura { Dades = x.Value, Moment = DateTime.Now } };
				s.LastXML = line;
			}
		}

		static void Main()
		{
			ChannelServices.RegisterChannel(new TcpChannel(8085), false);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(cTFCmanager), "tfcManager", WellKnownObjectMode.Singleton);

			TcpListener listener = new TcpListener(IPAddress.Loopback, 8086);
			listener.Start();
			Console.WriteLine("tfcSocket: tcp://localhost:8085/tfcManager, missatges a 127.0.0.1:8086");
			while( true )
			{
				using( TcpClient client = listener.AcceptTcpClient() )
				using( StreamReader reader = new StreamReader(client.GetStream()) )
				{
					string line;
					while( (line = reader.ReadLine()) != null )
					{
						try
						{
							Receive(line);
						}
						catch( Exception e )
						{
							Console.WriteLine("Missatge no llegit: " + line + " (" + e.Message + ")");
						}
					}
				}
			}
		}
	}
}
