using System;
using System.Threading;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe
{
    /// <summary>
    /// Types into the focused window (under Mono only this program's own windows receive keys).
    /// </summary>
    internal static class SendKeysUtil
    {
        /// <summary>
        /// Sends a SendKeys sequence one key at a time ("{TAB}", "+a", "^(ac)", "{{}" are one key
        /// each), waiting pauseMs after each.
        /// </summary>
        public static void SendKeys(string sendKeysSequence, int pauseMs)
        {
            int i = 0;
            while (i < sendKeysSequence.Length)
            {
                int start = i;
                while (i < sendKeysSequence.Length - 1 && "+^%".IndexOf(sendKeysSequence[i]) >= 0)
                {
                    i++;
                }
                char c = sendKeysSequence[i];
                // "{}}" closes at its third character, so the search starts two places on
                int end = c == '{' ? sendKeysSequence.IndexOf('}', Math.Min(i + 2, sendKeysSequence.Length)) : c == '(' ? sendKeysSequence.IndexOf(')', i) : i;
                i = end < 0 ? sendKeysSequence.Length : end + 1;
                System.Windows.Forms.SendKeys.Send(sendKeysSequence.Substring(start, i - start));
                if (pauseMs > 0)
                {
                    Thread.Sleep(pauseMs);
                }
            }
        }
    }
}
