using System;
using System.Collections.Generic;
using cz.ralnoria.telvator.utils.Properties;

namespace cz.ralnoria.telvator.utils.cmdline
{
    /// <summary>
    /// The options a program accepts and, after Parse, the command line's options and free file
    /// names.
    /// </summary>
    public class CmdParameters
    {
        readonly List<CmdParameter> all = new List<CmdParameter>();

        public CmdParameters()
        {
            FileNameArguments = new List<string>();
        }

        /// <summary>
        /// shortName 0 or longName null leaves out that form.
        /// </summary>
        public CmdParameter AddParameter(char shortName, string longName, bool hasArgument)
        {
            CmdParameter param = new CmdParameter(shortName, longName, hasArgument);
            all.Add(param);
            return param;
        }

        /// <summary>
        /// The options in the order they were added.
        /// </summary>
        public IEnumerable<CmdParameter> All
        {
            get { return all; }
        }

        /// <summary>
        /// The tokens that are neither options nor option values, in order.
        /// </summary>
        public List<string> FileNameArguments { get; private set; }

        /// <summary>
        /// Takes "-x" and "--long"; an option with an argument takes the next token, which must
        /// not be an option. Throws with a user-readable message on an unknown option, a
        /// malformed one ("--", "-xy"), a missing argument, or a repeated option that is not
        /// MultipleOccurrences.
        /// </summary>
        public void Parse(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (!IsOption(arg))
                {
                    FileNameArguments.Add(arg);
                    continue;
                }

                bool isLong = arg.StartsWith("--");
                if (isLong ? arg.Length == 2 : arg.Length != 2)
                    throw new Exception(string.Format(Resources.exCmdParameterFormatException, arg));

                CmdParameter param = all.Find(p => isLong ? p.LongName == arg.Substring(2) : p.ShortName == arg[1]);
                if (param == null)
                    throw new Exception(string.Format(Resources.exCmdParameterUnknownException, arg));
                if (param.IsPresent && !param.MultipleOccurrences)
                    throw new Exception(string.Format(Resources.exCmdParameterCannotBeRepeatedException, arg));
                param.IsPresent = true;

                if (param.HasArgument)
                {
                    if (i + 1 >= args.Length || IsOption(args[i + 1]))
                        throw new Exception(string.Format(Resources.exCmdParameterMissingArgumentException, arg));
                    param.Arguments.Add(args[++i]);
                }
            }
        }

        static bool IsOption(string arg)
        {
            return arg.Length > 1 && arg[0] == '-';
        }
    }
}
