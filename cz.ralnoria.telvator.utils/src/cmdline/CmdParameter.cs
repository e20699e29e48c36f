using System.Collections.Generic;

namespace cz.ralnoria.telvator.utils.cmdline
{
    /// <summary>
    /// One option of the command line, written "-x" or "--long", and what Parse found for it.
    /// </summary>
    public class CmdParameter
    {
        internal CmdParameter(char shortName, string longName, bool hasArgument)
        {
            ShortName = shortName;
            LongName = longName;
            HasArgument = hasArgument;
            Arguments = new List<string>();
        }

        /// <summary>
        /// 0 when the option has no short form.
        /// </summary>
        public char ShortName { get; private set; }

        /// <summary>
        /// Null when the option has no long form.
        /// </summary>
        public string LongName { get; private set; }

        /// <summary>
        /// The option takes the next token of the command line as its value.
        /// </summary>
        internal bool HasArgument { get; private set; }

        /// <summary>
        /// Whether the option may be given more than once. False by default.
        /// </summary>
        public bool MultipleOccurrences { get; set; }

        public bool IsPresent { get; internal set; }

        /// <summary>
        /// The values given with the option, in the order of the command line.
        /// </summary>
        public List<string> Arguments { get; private set; }
    }
}
