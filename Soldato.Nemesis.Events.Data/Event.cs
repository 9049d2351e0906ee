using System;
using System.Globalization;
using System.Text;

namespace Soldato.Nemesis.Events.Data {
    public partial class Event {

        /// <summary>
        /// Users may register or cancel a registration only while the event uses registration,
        /// allows it and has not begun yet.
        /// </summary>
        public bool ActiveRegistration {
            get {
                return this.UseRegistration && this.AllowRegistration && this.DateBegin > DateTime.Now;
            }
        }

        /// <summary>
        /// Gets the event as iCalendar (RFC 5545) text.
        /// </summary>
        /// <param name="standalone">True wraps the VEVENT in its own VCALENDAR; false gives the bare VEVENT for a calendar of several events.</param>
        /// <param name="urlFormat">Format of the event's URL, {0} is the EventId.</param>
        public string ToICS(bool standalone, string urlFormat) {
            var url = string.Format(CultureInfo.InvariantCulture, urlFormat, this.EventId);
            var sb = new StringBuilder();
            if (standalone) {
                AppendLine(sb, "BEGIN:VCALENDAR");
                AppendLine(sb, "VERSION:2.0");
                AppendLine(sb, "PRODID:-//GeekCore//Kalendar akci//CS");
            }
            AppendLine(sb, "BEGIN:VEVENT");
            AppendLine(sb, "UID:event-" + this.EventId.ToString(CultureInfo.InvariantCulture) + "@" + new Uri(url).Host);
            AppendLine(sb, "DTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
            // DateBegin is the server's local time.
            AppendLine(sb, "DTSTART:" + this.DateBegin.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
            AppendLine(sb, "SUMMARY:" + Escape(this.Name));
            if (this.Venue != null) AppendLine(sb, "LOCATION:" + Escape(this.Venue.Name));
            if (!string.IsNullOrEmpty(this.Description)) AppendLine(sb, "DESCRIPTION:" + Escape(this.Description));
            AppendLine(sb, "URL:" + url);
            AppendLine(sb, "END:VEVENT");
            if (standalone) AppendLine(sb, "END:VCALENDAR");
            return sb.ToString();
        }

        private static string Escape(string text) {
            return text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        /// <summary>
        /// Appends a content line ended by CRLF, folded so that no line is longer than 75 octets of UTF-8.
        /// </summary>
        private static void AppendLine(StringBuilder sb, string line) {
            int octets = 0;
            for (int i = 0; i < line.Length; i++) {
                int length = char.IsSurrogatePair(line, i) ? 2 : 1;
                int size = Encoding.UTF8.GetByteCount(line.ToCharArray(i, length));
                if (octets + size > 75) {
                    sb.Append("\r\n ");
                    octets = 1;
                }
                sb.Append(line, i, length);
                octets += size;
                i += length - 1;
            }
            sb.Append("\r\n");
        }
    }
}
