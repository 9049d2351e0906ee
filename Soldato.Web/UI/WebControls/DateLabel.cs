using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Soldato.Web.UI.WebControls {

    /// <summary>
    /// Displays date value with customized and/or culture-specific formatting.
    /// </summary>
    [DefaultProperty("Text")]
    public class DateLabel : Label {

        /// <summary>
        /// Defaults match the DefaultValue attributes: today shows only the time, other days the
        /// short date.
        /// </summary>
        public DateLabel()
            : base() {
            this.TodayText = "{0:t}";
            this.YesterdayText = "{0:d}";
            this.TomorrowText = "{0:d}";
            this.Text = "{0:d}";
            this.NullDateValue = DateTime.MinValue;
            this.NullText = String.Empty;
        }

        /// <summary>
        /// Gets or sets date value to be displayed in label.
        /// </summary>
        [Bindable(true), Category("Behavior"), Description("Gets or sets date value to be displayed in label.")]
        public DateTime DateValue {
            // An unset value reads as DateTime.MinValue, which equals the default NullDateValue,
            // so an unbound label shows NullText.
            get { return (DateTime)(this.ViewState["DateValue"] ?? DateTime.MinValue); }
            set { this.ViewState["DateValue"] = value; }
        }

        /// <summary>
        /// Gets or sets date value to be considered as null date. By default, DateTime.MinValue.
        /// </summary>
        [Category("Behavior"), Description("Gets or sets date value to be considered as null date. By default, DateTime.MinValue.")]
        public DateTime NullDateValue {
            get { return (DateTime)(this.ViewState["NullDateValue"] ?? DateTime.MinValue); }
            set { this.ViewState["NullDateValue"] = value; }
        }

        /// <summary>
        /// Gets or sets format string for general date.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue("{0:d}"), Description("Gets or sets format string for general date."), Localizable(true), Themeable(true)]
        public new string Text {
            // Hides Label.Text and holds a format string with a {0} placeholder, not the displayed
            // text.
            get { return (string)this.ViewState["Text"]; }
            set { this.ViewState["Text"] = value; }
        }

        /// <summary>
        /// Gets or sets format string for 'today' date.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue("{0:t}"), Description("Gets or sets format string for 'today' date."), Localizable(true), Themeable(true)]
        public string TodayText {
            get { return (string)this.ViewState["TodayText"]; }
            set { this.ViewState["TodayText"] = value; }
        }

        /// <summary>
        /// Gets or sets format string for 'yesterday' date.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue("{0:d}"), Description("Gets or sets format string for 'yesterday' date."), Localizable(true), Themeable(true)]
        public string YesterdayText {
            get { return (string)this.ViewState["YesterdayText"]; }
            set { this.ViewState["YesterdayText"] = value; }
        }

        /// <summary>
        /// Gets or sets format string for 'tomorrow' date.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue("{0:d}"), Description("Gets or sets format string for 'tomorrow' date."), Localizable(true), Themeable(true)]
        public string TomorrowText {
            get { return (string)this.ViewState["TomorrowText"]; }
            set { this.ViewState["TomorrowText"] = value; }
        }

        /// <summary>
        /// Gets or sets text for null date.
        /// </summary>
        [Category("Appearance"), Bindable(true), DefaultValue(""), Description("Gets or sets text for null date."), Localizable(true), Themeable(true)]
        public string NullText {
            get { return (string)this.ViewState["NullText"]; }
            set { this.ViewState["NullText"] = value; }
        }

        /// <summary>
        /// Swaps in the formatted text only for rendering, then restores the format string so a
        /// later render does not reformat its own output.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) {
            string tempText = Text;
            Text = GetText();
            base.Render(writer);
            Text = tempText;
        }

        private string GetText() {
            // The null check runs first and compares the full value including time, so a null date
            // that falls today still shows NullText.
            if (DateValue == NullDateValue) {
                // Empty date
                return NullText;
            } else if (DateValue.Date == DateTime.Today) {
                // Today
                return String.Format(TodayText, DateValue);
            } else if (DateValue.Date == DateTime.Today.AddDays(-1D)) {
                // Yesterday
                return String.Format(YesterdayText, DateValue);
            } else if (DateValue.Date == DateTime.Today.AddDays(1D)) {
                // Tomorrow
                return String.Format(TomorrowText, DateValue);
            } else {
                // General
                return String.Format(Text, DateValue);
            }
        }
    }
}
