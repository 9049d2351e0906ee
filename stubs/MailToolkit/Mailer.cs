// Stand-in for Soldato.MailToolkit's Mailer, which can't be had: sends templated mail through
// System.Net.Mail. Templates are strings "<name>Subject" and "<name>Body" of the resource class
// named by appSettings "MailerTemplates" (an assembly-qualified type name); both are formatted with
// the arguments and then wrapped in "_SubjectFormat" and "_BodyFormat" ({0} is the text). Each
// recipient gets a message of its own; delivery follows system.net/mailSettings/smtp, where a
// relative pickupDirectoryLocation is taken from the application's base directory.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Resources;
using System.Text;

namespace Soldato.MailToolkit {
    public static class Mailer {
        private static ResourceManager templates;

        public static void SendTemplatedMessage(string to, string templateName, params object[] args) {
            SendTemplatedMessages(null, null, new[] { new MailAddress(to) }, templateName, args);
        }

        public static void SendTemplatedMessage(MailAddress from, MailAddress to, string templateName, params object[] args) {
            SendTemplatedMessages(from, null, new[] { to }, templateName, args);
        }

        public static void SendTemplatedMessages(MailAddress replyTo, IEnumerable<MailAddress> to, string templateName, params object[] args) {
            SendTemplatedMessages(null, replyTo, to, templateName, args);
        }

        public static void SendTemplatedMessages(IEnumerable<MailAddress> to, string templateName, params object[] args) {
            SendTemplatedMessages(null, null, to, templateName, args);
        }

        private static void SendTemplatedMessages(MailAddress from, MailAddress replyTo, IEnumerable<MailAddress> to, string templateName, object[] args) {
            if (to == null) throw new ArgumentNullException("to");
            if (string.IsNullOrWhiteSpace(templateName)) throw new ArgumentException("Value cannot be empty or whitespace only string.", "templateName");

            var subject = string.Format(GetTemplate("_SubjectFormat"), string.Format(GetTemplate(templateName + "Subject"), args));
            var body = string.Format(GetTemplate("_BodyFormat"), string.Format(GetTemplate(templateName + "Body"), args));

            var config = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
            using (var client = new SmtpClient()) {
                if (config != null && config.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory) {
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.SpecifiedPickupDirectory.PickupDirectoryLocation));
                    Directory.CreateDirectory(client.PickupDirectoryLocation);
                }
                foreach (var recipient in to) {
                    using (var message = new MailMessage()) {
                        message.From = from ?? new MailAddress(config.From);
                        // Mono's SmtpClient leaves ReplyToList out of the message, so the header is set as is.
                        if (replyTo != null) message.Headers.Add("Reply-To", replyTo.Address);
                        message.To.Add(recipient);
                        message.Subject = subject;
                        message.SubjectEncoding = Encoding.UTF8;
                        message.Body = body;
                        message.BodyEncoding = Encoding.UTF8;
                        client.Send(message);
                    }
                }
            }
        }

        private static string GetTemplate(string name) {
            if (templates == null) {
                templates = new ResourceManager(Type.GetType(ConfigurationManager.AppSettings["MailerTemplates"], true));
            }
            var template = templates.GetString(name);
            if (template == null) throw new ArgumentException("Mail template \"" + name + "\" not found.", "templateName");
            return template;
        }
    }
}
