using System.Web.UI.WebControls;

namespace Soldato.Nemesis.Events.WebCore.Controls {
    /// <summary>
    /// A text box for a date and time written in the current culture's format; the page parses its Text.
    /// </summary>
    public class DateTimeTextBox : TextBox {
    }
}
