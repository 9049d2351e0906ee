/*
 * Before normal rendering, appends a disabled CSS class to a disabled image button by changing the
 * control's own CssClass.
 */
using System.Web.UI;
using System.Web.UI.WebControls.Adapters;

namespace Soldato.Web.UI.Adapters {
	public class ImageButtonAdapter : WebControlAdapter {

		protected override void Render(HtmlTextWriter writer) {
			if (!Control.Enabled) {
				if (string.IsNullOrEmpty(Control.CssClass)) {
					Control.CssClass = "disabled";
				}
				else {
					Control.CssClass += " disabled";
				}
			}
			base.Render(writer);
		}

	}
}
