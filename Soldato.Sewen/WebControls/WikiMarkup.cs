/*
 * Renders its Text, kept in view state, as HTML inside a div by running the WikiPlex engine at
 * render time. A macro marks bracketed spans as wiki-link scopes. A renderer turns each scope into
 * an anchor whose href comes from ResolveWikiLink, which reads the soldato.sewen section on every
 * call. Subclasses can override RegisterMacros and RegisterRenderers to add to or replace both
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Web.Routing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Soldato.Sewen.Configuration;
using WikiPlex;
using WikiPlex.Compilation;
using WikiPlex.Compilation.Macros;
using WikiPlex.Formatting.Renderers;

namespace Soldato.Sewen.WebControls {
    /// <summary>
    /// Renders its Text, wiki markup, as HTML; links to wiki pages are resolved through the
    /// soldato.sewen/wikiLink configuration.
    /// </summary>
    public class WikiMarkup : WebControl {

        public WikiMarkup() : base(HtmlTextWriterTag.Div) {
        }

        public string Text {
            // An unset Text renders as empty, not null.
            get { return (string)this.ViewState["Text"] ?? string.Empty; }
            set { this.ViewState["Text"] = value; }
        }

        /// <summary>
        /// A macro returned here tags text with scope names, and a renderer listed by
        /// RegisterRenderers must handle those scopes for them to become HTML.
        /// </summary>
        protected virtual IEnumerable<IMacro> RegisterMacros() {
            return new IMacro[] { new WikiLinkMacro() };
        }

        protected virtual IEnumerable<IRenderer> RegisterRenderers() {
            return new IRenderer[] { new WikiLinkRenderer { ResolveWikiLink = this.ResolveWikiLink } };
        }

        protected override void RenderContents(HtmlTextWriter writer) {
            // A new engine is built on every render, and its output is written as is.
            writer.Write(new WikiEngine().Render(this.Text, this.RegisterMacros(), this.RegisterRenderers()));
        }

        /// <summary>
        /// Gets the URL of the wiki page with the given slug.
        /// </summary>
        string ResolveWikiLink(string slug) {
            // If the section is missing, the cast yields null and reading WikiLink throws.
            var config = ((SewenConfigurationSection)ConfigurationManager.GetSection("soldato.sewen")).WikiLink;
            if (config.ResolveMode == LinkResolveMode.Route) {
                // In Route mode the slug is the only route value supplied. For example, route
                // "WikiPage" with SlugValueName "slug" builds the path from {slug = "home"}.
                return RouteTable.Routes.GetVirtualPath(null, config.RouteName, new RouteValueDictionary { { config.SlugValueName, slug } }).VirtualPath;
            }
            // In Format mode the slug fills FormatString. For example, "~/wiki/{0}" with "home"
            // gives "~/wiki/home", which ResolveUrl turns into "/app/wiki/home" for an application
            // at /app.
            return this.ResolveUrl(string.Format(CultureInfo.InvariantCulture, config.FormatString, slug));
        }

        internal class WikiLinkMacro : IMacro {
            public const string SCOPE_NAME = "WikiLink";

            #region IMacro Members
            public string Id { get { return "Soldato Sewen Rendering WikiLinkMacro"; } }
            /// <summary>
            /// The first rule matches {…} and {{…}} spans, not preceded by &lt;, &gt; or :, and
            /// gives them no scope. The second rule matches [ … ] that does not start with # or a
            /// scheme such as "http:", scopes only the inner text as WikiLink and drops the
            /// brackets.
            /// </summary>
            public virtual IList<MacroRule> Rules {
                get {
                    return new List<MacroRule> {
						new MacroRule(@"(?:(?:(?<![<>:]){{?)(?>[^}]*)(?:}}?(?![<>:])))"), 
						new MacroRule(@"(?i)(\[)(?!\#|[a-z]+:)((?>[^\]]+))(\])", new Dictionary<int, string> {{1, "Text to Remove"}, {2, SCOPE_NAME}, {3, "Text to Remove"}}),
						};
                }
            }
            #endregion
        }

        internal class WikiLinkRenderer : Renderer {
            private static string LINK_FORMAT = "<a href=\"{0}\">{1}</a>";
            public Func<string, string> ResolveWikiLink { get; set; }
            protected override ICollection<string> ScopeNames { get { return new[] { WikiLinkMacro.SCOPE_NAME }; } }
            protected override string PerformExpand(string scopeName, string input, Func<string, string> htmlEncode, Func<string, string> attributeEncode) {
                // Splits at the first '|' only. In "[Home|Front page]", "Home" is shown and the
                // slug comes from "Front page"; any later pipes stay in the slug source.
                var parts = input.Split(new[] { '|' }, 2);
                string caption;
                string slug;
                if (parts.Length == 1) {
                    // [Link Caption]
                    slug = Soldato.Sewen.SewenPage.GetSlug(input);
                    caption = input;
                }
                else {
                    // [Link Target|Link Caption]
                    slug = Soldato.Sewen.SewenPage.GetSlug(parts[1]);
                    caption = parts[0];
                }

                // Encode links
                caption = htmlEncode(caption);
                // The caption is HTML-encoded and the resolved URL attribute-encoded before both
                // fill LINK_FORMAT.
                slug = attributeEncode(this.ResolveWikiLink(slug));

                // Return result
                return string.Format(CultureInfo.InvariantCulture, LINK_FORMAT, slug, caption);
            }
        }
    }
}
