<%@ Page Language="C#" Inherits="tfcWeb.tfc" %>
<%@ Register TagPrefix="uc1" TagName="ctlMota" Src="ctlMota.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<meta charset="utf-8" />
	<title>Estació 101</title>
</head>
<body>
	<form id="frmTFC" method="post" runat="server">
		<uc1:ctlMota id="CtlMota1" runat="server" />
	</form>
</body>
</html>
