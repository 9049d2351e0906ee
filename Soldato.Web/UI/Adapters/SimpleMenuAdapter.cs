/*
 * Renders a Menu as nested ul and li lists instead of the default markup, binding data first when
 * the menu has no items. BuildItem walks each item recursively, writing a span for an item without
 * a URL and a link otherwise, with child items in a nested list.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.Adapters;

namespace Soldato.Web.UI.Adapters {
	public class SimpleMenuAdapter : MenuAdapter {
		protected override void RenderBeginTag(HtmlTextWriter writer) {
			writer.WriteBeginTag("ul");
			if (!string.IsNullOrEmpty(this.Control.CssClass)) writer.WriteAttribute("class", this.Control.CssClass);
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.WriteLine();
			writer.Indent++;
		}

		protected override void RenderEndTag(HtmlTextWriter writer) {
			writer.Indent--;
			writer.WriteEndTag("ul");
		}

		protected override void RenderContents(HtmlTextWriter writer) {
			if (this.Control.Items.Count == 0) this.Control.DataBind();
			foreach (MenuItem item in this.Control.Items) {
				this.BuildItem(item, writer);
			}
		}

		private void BuildItem(MenuItem item, HtmlTextWriter writer) {
			Menu menu = this.Control;
			if (menu == null || item == null || writer == null) return;
			// Items whose URL ends in #nomenu are dropped together with all of their children.
			if (!string.IsNullOrEmpty(item.NavigateUrl) && item.NavigateUrl.EndsWith("#nomenu")) return;
			if (!string.IsNullOrEmpty(item.Text)) {
				writer.WriteBeginTag("li");
				writer.Write(HtmlTextWriter.TagRightChar);
				writer.WriteLine();
				writer.Indent++;
				if (string.IsNullOrEmpty(item.NavigateUrl)) {
					writer.WriteFullBeginTag("span");
					writer.Write(item.Text);
					writer.WriteEndTag("span");
				}
				else {
					writer.WriteBeginTag("a");
					// ResolveUrl turns app-relative paths such as ~/a.aspx into paths the browser
					// can use.
					writer.WriteAttribute("href", Page.ResolveUrl(item.NavigateUrl));
					if (!string.IsNullOrEmpty(item.ToolTip)) writer.WriteAttribute("title", item.ToolTip);
					writer.Write(HtmlTextWriter.TagRightChar);
					writer.Write(item.Text);
					writer.WriteEndTag("a");
				}
				writer.WriteLine();
				if (item.ChildItems != null && item.ChildItems.Count > 0) {
					writer.WriteFullBeginTag("ul");
					writer.WriteLine();
					writer.Indent++;
					foreach (MenuItem child in item.ChildItems) {
						BuildItem(child, writer);
					}
					writer.Indent--;
					writer.WriteEndTag("ul");
					writer.WriteLine();
				}
				writer.Indent--;
				writer.WriteEndTag("li");
				writer.WriteLine();
			}
			else {
				// An item with no text gets no li of its own; its children are rendered at the
				// current level in its place.
				foreach (MenuItem child in item.ChildItems) {
					BuildItem(child, writer);
				}
			}
		}

	}
}
