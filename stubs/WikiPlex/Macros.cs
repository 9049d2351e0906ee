// Stand-in for WikiPlex's macro types (IMacro, MacroRule): written from their callers in Sewen and WebCore.
using System.Collections.Generic;

namespace WikiPlex.Compilation.Macros {
    /// <summary>
    /// A named set of rules that the engine runs over the wiki text.
    /// </summary>
    public interface IMacro {
        string Id { get; }
        IList<MacroRule> Rules { get; }
    }
}

namespace WikiPlex.Compilation {
    /// <summary>
    /// A pattern and the scope names of its capture groups. A group scoped as <see cref="Remove"/> is dropped;
    /// a rule without scopes keeps its match as plain text.
    /// </summary>
    public class MacroRule {
        public const string Remove = "Text to Remove";

        public MacroRule(string regex) : this(regex, null) {
        }

        public MacroRule(string regex, IDictionary<int, string> captures) {
            this.Regex = regex;
            this.Captures = captures ?? new Dictionary<int, string>();
        }

        public string Regex { get; private set; }
        public IDictionary<int, string> Captures { get; private set; }
    }
}
