/*
 * Turns command-line tokens into a map from CommandLine switches to values, read through the
 * indexer and tested with HasCmd. A switch is a dash plus the enum name, matched case-sensitively;
 * any other token counts only as the value right after a switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums;

namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator
{
    internal class Arguments
    {
        private Dictionary<CommandLine, object> _params;

        /// <summary>
        /// Gives "" rather than null when the switch is absent, the same as for a switch given
        /// without a value; HasCmd tells these apart.
        /// </summary>
        public object this[CommandLine cmd] 
        { 
            get 
            {
                if (_params.ContainsKey(cmd))
                    return _params[cmd];
                else
                return "";
            } 
        }

        public Arguments(string[] args)
        {
            _params = new Dictionary<Enums.CommandLine, object>();

            _parseParams(args);
        }

        public bool HasCmd(CommandLine cmd)
        {
            return _params.ContainsKey(cmd);
        }

        private void _parseParams(string[] args)
        {
            List<string> args2 = new List<string>(args);
            foreach (CommandLine enm in Enum.GetValues(typeof(CommandLine)))
            {
                string ss = "-" + enm.ToString();
                if (args2.Contains(ss))
                {
                    if (!_params.ContainsKey(enm))
                    {
                        // Only the first occurrence is read. E.g. "-Install C:\db -Debug" gives
                        // Install = "C:\db" and Debug = "", since Debug is last; "-Install -Debug"
                        // gives Install = "" because the next token is a switch.
                        if (args2.Count > args2.IndexOf(ss) + 1 && !(_isNextElementAnArgument(args2[args2.IndexOf(ss) + 1])))
                        {
                            // Il parametro '-ss' è stato utilizzato correttamente, va dunque letto il parametro successivo.
                            _params.Add(enm, args2[args2.IndexOf(ss) + 1]);
                        }
                        else
                        {
                            _params.Add(enm, "");
                        }
                    }
                }
            }

            
        }

        private bool _isNextElementAnArgument(string element)
        {
            foreach (CommandLine enm in Enum.GetValues(typeof(CommandLine)))
            {
                if ("-" + enm.ToString() == element)
                    return true;
            }

            return false;
        }
    }

 


}
