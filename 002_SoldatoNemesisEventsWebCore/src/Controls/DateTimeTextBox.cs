using System;
using System.Web.UI.WebControls;

namespace Soldato.Nemesis.Events.WebCore.Controls {
    /// <summary>
    /// Text box for a date and time; the pages read its Text and parse it in the current culture.
    /// </summary>
    public class DateTimeTextBox : TextBox {
    }
}
