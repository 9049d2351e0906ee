/*
 * Extends the shared wiki markup control with one extra rule and renderer. Together they turn
 * bracketed, prefixed links such as [user:name] or [event:id] into HTML anchors. The macro tags
 * the text between the brackets with the InternalLink scope and marks the brackets themselves for
 * removal. The renderer receives that inner text, splits off the prefix and looks up the user or
 * event in the database. It then writes either a link or a struck-out error message, and both
 * pieces are added on top of the base registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soldato.Nemesis.Events.Data;
using WikiPlex.Compilation.Macros;
using System.ComponentModel;
using WikiPlex.Compilation;
using WikiPlex.Formatting.Renderers;
using WikiPlex;
using Soldato.Nemesis.Events.WebCore.Controls;
using System.Globalization;

namespace Soldato.Nemesis.Events.WebCore.Controls {
    public class WikiMarkup : Soldato.Sewen.WebControls.WikiMarkup {

        /// <summary>
        /// Union keeps every base macro and appends the new one, dropping any element equal to one
        /// already present; renderers are combined the same way below.
        /// </summary>
        protected override IEnumerable<IMacro> RegisterMacros() {
            var macros = base.RegisterMacros();
            return macros.Union(new IMacro[] {
                new InternalLinkMacro()
            });
        }

        protected override IEnumerable<IRenderer> RegisterRenderers() {
            var renderers = base.RegisterRenderers();
            return renderers.Union(new IRenderer[] {
                new InternalLinkRenderer()
            });
        }

        /// <summary>
        /// Rules builds a new list on every read.
        /// </summary>
        internal class InternalLinkMacro : IMacro {
            public const string SCOPE_NAME = "InternalLink";

            public string Id { get { return "Soldato.Nemesis.Events.InternalLinkMacro"; } }
            public virtual IList<MacroRule> Rules {
                get {
                    // The first rule matches text in single or double braces that is not next to
                    // <, > or :, and gives no scope to any part of it. The second,
                    // case-insensitive, matches [letters:rest] where rest holds no ']'. Groups 1
                    // and 3, the brackets, get the "Text to Remove" scope and group 2 the
                    // InternalLink scope, so "[user:jan]" hands "user:jan" to the renderer.
                    return new List<MacroRule> {
						new MacroRule(@"(?:(?:(?<![<>:]){{?)(?>[^}]*)(?:}}?(?![<>:])))"),
                        new MacroRule(@"(?i)(\[)((?>[a-z]+:[^\]]+))(\])", new Dictionary<int, string> {{1, "Text to Remove"}, {2, SCOPE_NAME}, {3, "Text to Remove"}}),
						};
                }
            }
        }

        /// <summary>
        /// Handles only the InternalLink scope.
        /// </summary>
        internal class InternalLinkRenderer : Renderer {
            /// <summary>
            /// Wraps an already encoded message in strike-through with an alert icon.
            /// </summary>
            private static string ERROR_FORMAT = "<strike>{0}<span class=\"ui-icon ui-icon-alert\"></span></strike>";
            /// <summary>
            /// {0} is the href, {1} the caption inserted as is (it must already be encoded) and {2}
            /// the title.
            /// </summary>
            private static string LINK_FORMAT = "<a href=\"{0}\" title=\"{2}\">{1}</a>";
            protected override ICollection<string> ScopeNames { get { return new[] { InternalLinkMacro.SCOPE_NAME }; } }
            protected override string PerformExpand(string scopeName, string input, Func<string, string> htmlEncode, Func<string, string> attributeEncode) {

                // The macro rule guarantees a colon, so the text before the first colon is the
                // link type. It is lowercased so "User:" and "user:" both match, and everything
                // after that colon becomes the argument.
                var linkType = input.Substring(0, input.IndexOf(':')).ToLower();
                input = input.Substring(input.IndexOf(':') + 1);
                string caption;
                string link;
                string title;
                switch (linkType) {
                    case "user":
                    case "profile":
                        // Lookup user
                        var parts = input.Split(new[] { '|' }, 2);
                        var userName = parts.Length == 1 ? input : parts[1];
                        using (var dc = new NemesisEventsEntities()) {
                            // Matches case-insensitively under the current culture;
                            // SingleOrDefault expects at most one matching user.
                            var user = dc.Users.SingleOrDefault(x => x.UserName.Equals(userName, StringComparison.CurrentCultureIgnoreCase));
                            if (user == null) return string.Format(CultureInfo.InvariantCulture, ERROR_FORMAT, htmlEncode("Uživatel '" + userName + "' neexistuje."));
                            // Without a custom caption the display name is shown; with one, the
                            // title adds the display name so the reader still sees who it is.
                            if (parts.Length == 1) {
                                caption = user.DisplayName;
                                title = string.Format("Uživatel '{0}'", user.UserName);
                            } else {
                                caption = parts[0];
                                title = string.Format("Uživatel '{0}' ({1})", user.UserName, user.DisplayName);
                            }
                        }
                        // The href uses the name as written in the markup, not the stored
                        // UserName.
                        link = string.Format("/profiles/{0}", userName);
                        // Encoded here, before the icon markup is appended, because LINK_FORMAT
                        // inserts the caption unencoded.
                        caption = htmlEncode(caption) + "<span class=\"ui-icon ui-icon-person\"></span>";
                        break;

                    case "event":
                        // Lookup event
                        int eventId;
                        // A non-numeric id produces an error message and no query is run.
                        if (!int.TryParse(input, out eventId)) return string.Format(CultureInfo.InvariantCulture, ERROR_FORMAT, htmlEncode("'" + input + "' není platné ID události."));
                        using (var dc = new NemesisEventsEntities()) {
                            var evt = dc.Events.FirstOrDefault(x => x.EventId == eventId);
                            if (evt == null) return string.Format(CultureInfo.InvariantCulture, ERROR_FORMAT, htmlEncode("Událost " + input + " neexistuje."));
                            caption = htmlEncode(evt.Name) + "<span class=\"ui-icon ui-icon-calendar\"></span>";
                            link = string.Format("/events/{0}", evt.EventId);
                            // Start shown as long date plus short time in the current culture,
                            // followed by the venue name.
                            title = string.Format("{0:D} {0:t}, {1}", evt.DateBegin, evt.Venue.Name);
                        }
                        break;

                    // Any prefix other than user, profile or event renders as an error naming that
                    // prefix.
                    default:
                        // Unrecognized link type
                        return string.Format(CultureInfo.InvariantCulture, ERROR_FORMAT, htmlEncode("Neznámý prefix '" + linkType + "'"));
                }

                // Format link
                return string.Format(CultureInfo.InvariantCulture, LINK_FORMAT, attributeEncode(link), caption, attributeEncode(title));
            }
        }
    }
}
