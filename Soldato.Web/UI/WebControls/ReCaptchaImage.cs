using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Soldato.Web.UI.WebControls {

    /// <summary>
    /// Validator that renders the reCAPTCHA widget and is valid when the verification service
    /// confirms the response the widget put into the form. Site key, secret and the script and
    /// verification URLs come from appSettings ReCaptchaSiteKey, ReCaptchaSecretKey,
    /// ReCaptchaScriptUrl and ReCaptchaVerifyUrl.
    /// </summary>
    [ToolboxData("<{0}:ReCaptchaImage runat=server />")]
    public class ReCaptchaImage : BaseValidator {

        /// <summary>
        /// Form field into which the widget puts its response.
        /// </summary>
        public const string ResponseField = "g-recaptcha-response";

        public ReCaptchaImage()
            : base() {
            // Validity is known only on the server, so there is no client-side check.
            this.EnableClientScript = false;
        }

        protected override bool ControlPropertiesValid() {
            // The widget is its own input, so no ControlToValidate is needed.
            return true;
        }

        protected override void Render(HtmlTextWriter writer) {
            // The widget box comes first, so the script finds it when it runs.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "g-recaptcha");
            writer.AddAttribute("data-sitekey", ConfigurationManager.AppSettings["ReCaptchaSiteKey"]);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Src, ConfigurationManager.AppSettings["ReCaptchaScriptUrl"]);
            writer.RenderBeginTag(HtmlTextWriterTag.Script);
            writer.RenderEndTag();
            base.Render(writer);
        }

        protected override bool EvaluateIsValid() {
            string response = this.Page.Request.Form[ResponseField];
            if (string.IsNullOrEmpty(response)) return false;
            var values = new NameValueCollection {
                { "secret", ConfigurationManager.AppSettings["ReCaptchaSecretKey"] },
                { "response", response },
                { "remoteip", this.Page.Request.UserHostAddress }
            };
            using (var client = new WebClient()) {
                string json = Encoding.UTF8.GetString(client.UploadValues(ConfigurationManager.AppSettings["ReCaptchaVerifyUrl"], values));
                var result = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
                return result.ContainsKey("success") && true.Equals(result["success"]);
            }
        }
    }
}
