using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Soldato.Web.UI.WebControls {

    /// <summary>
    /// LinkButton with an icon ("ui-icon ui-icon-NAME" span) beside, instead of, or without its text.
    /// </summary>
    [ToolboxData("<{0}:IconLinkButton runat=server />")]
    public class IconLinkButton : LinkButton {

        /// <summary>
        /// Gets or sets icon name, e.g. "search" for the "ui-icon-search" icon.
        /// </summary>
        [Category("Appearance"), DefaultValue(""), Description("Gets or sets icon name.")]
        public string IconName {
            get { return (string)this.ViewState["IconName"] ?? string.Empty; }
            set { this.ViewState["IconName"] = value; }
        }

        /// <summary>
        /// Gets or sets where the icon is shown; with IconOnly the text stays inside the icon span,
        /// which the icon style hides.
        /// </summary>
        [Category("Appearance"), DefaultValue(IconDisplayMode.IconLeft), Description("Gets or sets where the icon is shown.")]
        public IconDisplayMode IconDisplayMode {
            get { return (IconDisplayMode)(this.ViewState["IconDisplayMode"] ?? IconDisplayMode.IconLeft); }
            set { this.ViewState["IconDisplayMode"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer) {
            if (this.IconDisplayMode == IconDisplayMode.TextOnly) {
                base.RenderContents(writer);
                return;
            }
            if (this.IconDisplayMode == IconDisplayMode.IconRight) base.RenderContents(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ui-icon ui-icon-" + this.IconName);
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            if (this.IconDisplayMode == IconDisplayMode.IconOnly) base.RenderContents(writer);
            writer.RenderEndTag();
            if (this.IconDisplayMode == IconDisplayMode.IconLeft) base.RenderContents(writer);
        }
    }
}
