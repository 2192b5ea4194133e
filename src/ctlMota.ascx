<%@ Control Language="C#" AutoEventWireup="true" Inherits="tfcWeb.ctlMota" %>
<%@ Register TagPrefix="anthem" Namespace="Anthem" Assembly="Anthem" %>
<h2><anthem:Label id="lblNom" runat="server">Estació</anthem:Label> <anthem:Label id="lblId" runat="server" /></h2>
<table>
	<tr>
		<td><asp:Label id="lblTemperatura" runat="server">Temperatura</asp:Label></td>
		<td><anthem:Label id="txtTemperatura" runat="server" /></td>
		<td><anthem:Label id="txtHoraTemp" runat="server" /></td>
	</tr>
	<tr>
		<td><asp:Label id="lblLlum" runat="server">Llum</asp:Label></td>
		<td><anthem:Label id="txtLlum" runat="server" /></td>
		<td><anthem:Label id="txtHoraLlum" runat="server" /></td>
	</tr>
	<tr>
		<td><asp:Label id="lblBateria" runat="server">Nivell de bateria:</asp:Label></td>
		<td><anthem:Label id="txtBateria" runat="server" /></td>
		<td><anthem:Label id="txtHoraBat" runat="server" /></td>
	</tr>
	<tr>
		<td><anthem:Button id="btnAccio1" runat="server" Text="Reixa" OnClick="btnAccio_Click" /></td>
		<td><anthem:Image id="imgAccio1" runat="server" ImageUrl="img/btnGreen.png" /></td>
	</tr>
	<tr>
		<td><anthem:Button id="btnAccio2" runat="server" Text="Gallineta" OnClick="btnAccio_Click" /></td>
		<td><anthem:Image id="imgAccio2" runat="server" ImageUrl="img/btnGreen.png" /></td>
	</tr>
</table>
<p><asp:Label id="lblMessage" runat="server">TXT rebut:</asp:Label> <anthem:Label id="lblMsg" runat="server" /></p>
<anthem:Timer id="tmrMota" runat="server" OnTick="tmrMota_Tick" />
