// Stand-in for WikiPlex's renderer types (IRenderer, Renderer): written from their callers in Sewen and WebCore.
using System;
using System.Collections.Generic;

namespace WikiPlex.Formatting.Renderers {
    /// <summary>
    /// Turns the text of a scope it claims into HTML.
    /// </summary>
    public interface IRenderer {
        bool CanExpand(string scopeName);
        string Expand(string scopeName, string input, Func<string, string> htmlEncode, Func<string, string> attributeEncode);
    }

    public abstract class Renderer : IRenderer {
        protected abstract ICollection<string> ScopeNames { get; }

        protected abstract string PerformExpand(string scopeName, string input, Func<string, string> htmlEncode, Func<string, string> attributeEncode);

        public bool CanExpand(string scopeName) {
            return this.ScopeNames.Contains(scopeName);
        }

        public string Expand(string scopeName, string input, Func<string, string> htmlEncode, Func<string, string> attributeEncode) {
            return this.PerformExpand(scopeName, input, htmlEncode, attributeEncode);
        }
    }
}
