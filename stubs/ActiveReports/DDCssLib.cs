// Stand-in for the style-sheet part (namespace DDCssLib) of the ActiveReports 3 API used by this program, written from
// the program's calls: the designer code adds named CSS rules to ActiveReport3.StyleSheet. The rule named "Normal"
// gives the default font of the report's labels and text boxes at run time.
using System;
using System.Collections.Generic;

namespace DDCssLib {
   public class StyleSheetRule {
      public StyleSheetRule(string css, string name) : this(css, name, "") { }

      public StyleSheetRule(string css, string name, string parent) {
         Css = css ?? "";
         Name = name ?? "";
         Parent = parent ?? "";
      }

      internal string Css { get; }
      internal string Name { get; }
      internal string Parent { get; }
   }

   public class StyleSheet {
      internal readonly List<StyleSheetRule> Rules = new List<StyleSheetRule>();

      public void Add(StyleSheetRule rule) {
         Rules.RemoveAll(r => string.Equals(r.Name, rule.Name, StringComparison.OrdinalIgnoreCase));
         Rules.Add(rule);
      }

      /// <summary>The rule's CSS with its parents' CSS before it (so the rule's own entries win).</summary>
      internal string Resolve(string name) {
         string css = "";
         for (int depth = 0; depth < 16 && !string.IsNullOrEmpty(name); depth++) {
            StyleSheetRule rule = Rules.Find(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
            if (rule == null) { break; }
            css = rule.Css + ";" + css;
            name = rule.Parent;
         }
         return css;
      }
   }
}
