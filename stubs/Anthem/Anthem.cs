// Stand-in for the Anthem AJAX controls, with only the members that the site calls. The page
// refreshes by whole postbacks where Anthem updated it by callbacks, so UpdateAfterCallBack
// changes nothing here.
using System;
using System.Web.UI;

namespace Anthem
{
	public class Label : System.Web.UI.WebControls.Label
	{
		public bool UpdateAfterCallBack { get; set; }
	}

	public class Button : System.Web.UI.WebControls.Button
	{
		public bool UpdateAfterCallBack { get; set; }
	}

	public class Image : System.Web.UI.WebControls.Image
	{
		public bool UpdateAfterCallBack { get; set; }
	}

	/// <summary>
	/// While enabled, posts its page back Interval ms after it loads; that postback raises Tick.
	/// </summary>
	public class Timer : Control, IPostBackEventHandler
	{
		public int Interval { get; set; }
		public bool Enabled { get; set; }
		public event EventHandler Tick;

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if( Enabled )
				Page.ClientScript.RegisterStartupScript(GetType(), UniqueID,
					"setTimeout(function(){" + Page.ClientScript.GetPostBackEventReference(this, "") + ";}, " + Interval + ");", true);
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			if( Tick != null )
				Tick(this, EventArgs.Empty);
		}
	}
}
