using System;
using System.Collections.Generic;
using System.Linq;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    using System.Text.RegularExpressions;

    public static class CommandLine
    {

        public static IDictionary<string, string[]> ParseCommandLineArgs(string[] tokens, string optionPrefix = "/", bool ignoreCase = true)
      {
          var dict = new Dictionary<string, string[]>(ignoreCase ? StringComparer.InvariantCultureIgnoreCase : EqualityComparer<string>.Default);
          var str = String.Join(" ", tokens);
          var guid = Guid.NewGuid().ToString();
          var replaced = Regex.Replace(str, "lib://", guid, RegexOptions.IgnoreCase);
          var toks = replaced.Split(new[] { optionPrefix }, StringSplitOptions.RemoveEmptyEntries);
          foreach (var t in toks)
          {
              var tok = t.Replace(guid, "lib://");
              // Each "=" separates values. Empty pieces are dropped, so "a==b" gives name "a" and
              // the single value "b".
              var vals = tok.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
             
              string optionName = null;
              var optionValue = new List<string>();
              for (var i = 0; i < vals.Length; ++i)
              {
                  if (i == 0)
                  {
                      optionName = vals[i];
                  }
                  else
                  {
                      optionValue.Add(vals[i]);
                  }
              }
              // On a duplicate option, the first occurrence wins.
              if (!dict.ContainsKey(optionName))
              {
                  dict.Add(optionName, optionValue.ToArray());
              }
          }
          return dict;

      }
    }
}
