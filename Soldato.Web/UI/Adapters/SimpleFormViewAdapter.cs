/*
 * Renders a FormView as a div carrying its CSS class, writing only the controls inside the first
 * cell of its row instead of the table markup around them.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.Adapters;

namespace Soldato.Web.UI.Adapters {
	public class SimpleFormViewAdapter : DataBoundControlAdapter {
		protected override void RenderBeginTag(HtmlTextWriter writer) {
			writer.WriteLine();
			writer.WriteBeginTag("div");
			if (!string.IsNullOrEmpty(this.Control.CssClass)) writer.WriteAttribute("class", this.Control.CssClass);
			writer.Write(HtmlTextWriter.TagRightChar);
			// The indent raised here is lowered in RenderEndTag, so the two must stay paired.
			writer.Indent++;
			writer.WriteLine();
		}

		protected override void RenderContents(HtmlTextWriter writer) {
			FormView formView = this.Control as FormView;
			// Writes nothing inside the div when there is no row, for example when no data is
			// bound.
			if (formView == null || formView.Row == null || formView.Row.Controls.Count == 0) return;
			foreach (Control innerControl in formView.Row.Controls[0].Controls) {
				innerControl.RenderControl(writer);
			}
		}

		protected override void RenderEndTag(HtmlTextWriter writer) {
			writer.Indent--;
			writer.WriteLine();
			writer.WriteEndTag("div");
		}
	}
}
