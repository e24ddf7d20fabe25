/*
 * Rewrites raw arguments into the dash style the parser expects. Long options pass through,
 * grouped short flags are split, and slash options become dashes. Any other entry, such as an
 * option value, is copied unchanged and keeps its order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Core.Services.CommandLineArgsParser
{
    public class ArgsPreparer : IArgsPreparer
    {
        public ICollection<string> PrepareRawArgs(ICollection<string> rawArgs)
        {
            // A null list is treated as empty and gives an empty result.
            rawArgs ??= Array.Empty<string>();
            var adjustedArgs = new List<string>();
            if (rawArgs.Count == 0)
            {
                return adjustedArgs;
            }

            foreach (var arg in rawArgs.ToArray())
            {
                if (arg.StartsWith("--", StringComparison.OrdinalIgnoreCase))
                {
                    adjustedArgs.Add(arg);
                }
                else if (arg.StartsWith("-", StringComparison.Ordinal) && arg.Length > 2)
                {
                    // Each character after the dash becomes its own short option, so -ob becomes
                    // -o and -b.
                    var equivalentSwitches = arg.Skip(1).Select(a => "-" + a).ToList();
                    adjustedArgs.AddRange(equivalentSwitches);
                }
                else if (arg.StartsWith("/", StringComparison.Ordinal))
                {
                    // /reboot becomes --reboot and /b becomes -b; a lone / matches neither case
                    // and is dropped.
                    switch (arg.Length)
                    {
                        case > 2:
                            adjustedArgs.Add("--" + new string(arg.Skip(1).ToArray()));
                            break;

                        case 2:
                            adjustedArgs.Add("-" + new string(arg.Skip(1).ToArray()));
                            break;
                    }
                }
                else
                {
                    adjustedArgs.Add(arg);
                }
            }

            return adjustedArgs;
        }
    }
}
