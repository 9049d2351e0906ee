// Stand-in for the reCAPTCHA service, which can't be had here: serves the widget script and the
// verification endpoint on 127.0.0.1.
// Usage: mono ReCaptchaStandIn.exe PORT SECRET
//   GET  /api.js      widget script: each .g-recaptcha element gets a "Nejsem robot" check box that
//                     puts a newly issued token into the g-recaptcha-response form field
//   POST /siteverify  form fields secret, response, remoteip; answers {"success": true} only for the
//                     given secret and a token this service issued, each token once
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

class Program {
    static readonly HashSet<string> issued = new HashSet<string>();

    static void Main(string[] args) {
        string secret = args[1];
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("reCAPTCHA stand-in on http://127.0.0.1:" + args[0] + "/");
        while (true) {
            HttpListenerContext context = listener.GetContext();
            string body, contentType;
            if (context.Request.Url.AbsolutePath == "/api.js") {
                string token = Guid.NewGuid().ToString("N");
                lock (issued) issued.Add(token);
                contentType = "text/javascript";
                body = "(function () {\n" +
                    "  var boxes = document.querySelectorAll('.g-recaptcha');\n" +
                    "  for (var i = 0; i < boxes.length; i++) {\n" +
                    "    boxes[i].innerHTML = '<label><input type=\"checkbox\" /> Nejsem robot</label>" +
                    "<input type=\"hidden\" name=\"g-recaptcha-response\" />';\n" +
                    "    boxes[i].querySelector('input[type=checkbox]').onclick = function () {\n" +
                    "      this.parentNode.nextSibling.value = this.checked ? '" + token + "' : '';\n" +
                    "    };\n" +
                    "  }\n" +
                    "})();\n";
            }
            else if (context.Request.Url.AbsolutePath == "/siteverify" && context.Request.HttpMethod == "POST") {
                string form;
                using (var reader = new StreamReader(context.Request.InputStream)) form = reader.ReadToEnd();
                var values = HttpUtility.ParseQueryString(form);
                bool success;
                lock (issued) success = values["secret"] == secret && values["response"] != null && issued.Remove(values["response"]);
                contentType = "application/json";
                body = success ? "{\"success\": true}" : "{\"success\": false, \"error-codes\": [\"invalid-input-response\"]}";
            }
            else {
                context.Response.StatusCode = 404;
                contentType = "text/plain";
                body = "Not found";
            }
            byte[] data = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
