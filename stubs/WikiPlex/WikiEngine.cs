// Stand-in for WikiPlex's engine (WikiEngine.Render): written from Sewen's WikiMarkup control, its only caller.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using WikiPlex.Compilation;
using WikiPlex.Compilation.Macros;
using WikiPlex.Formatting.Renderers;

namespace WikiPlex {
    public class WikiEngine {

        /// <summary>
        /// Runs the rules of all macros over the text, leftmost match first (on a tie the earlier rule wins).
        /// Each scoped capture goes to the first renderer that claims its scope; all other text is HTML-encoded,
        /// its line breaks as &lt;br /&gt;.
        /// </summary>
        public string Render(string wikiContent, IEnumerable<IMacro> macros, IEnumerable<IRenderer> renderers) {
            var rules = macros.SelectMany(m => m.Rules).Select(r => new { Regex = new Regex(r.Regex), r.Captures }).ToList();
            var text = wikiContent ?? string.Empty;
            var result = new StringBuilder();
            var pos = 0;
            while (pos < text.Length) {
                Match match = null;
                IDictionary<int, string> captures = null;
                foreach (var rule in rules) {
                    var m = rule.Regex.Match(text, pos);
                    if (m.Success && m.Length > 0 && (match == null || m.Index < match.Index)) {
                        match = m;
                        captures = rule.Captures;
                    }
                }
                if (match == null) break;
                result.Append(Encode(text.Substring(pos, match.Index - pos)));

                // Scoped groups in text order; the rest of the match stays plain text
                var at = match.Index;
                foreach (var c in captures.Where(c => match.Groups[c.Key].Success).OrderBy(c => match.Groups[c.Key].Index)) {
                    var g = match.Groups[c.Key];
                    if (g.Index < at) continue; // nested in a group already handled
                    result.Append(Encode(text.Substring(at, g.Index - at)));
                    if (c.Value != MacroRule.Remove) {
                        var renderer = renderers.FirstOrDefault(r => r.CanExpand(c.Value));
                        result.Append(renderer == null ? Encode(g.Value) : renderer.Expand(c.Value, g.Value, HttpUtility.HtmlEncode, HttpUtility.HtmlAttributeEncode));
                    }
                    at = g.Index + g.Length;
                }
                result.Append(Encode(text.Substring(at, match.Index + match.Length - at)));
                pos = match.Index + match.Length;
            }
            result.Append(Encode(text.Substring(pos)));
            return result.ToString();
        }

        static string Encode(string text) {
            return HttpUtility.HtmlEncode(text).Replace("\r\n", "\n").Replace("\n", "<br />\n");
        }
    }
}
