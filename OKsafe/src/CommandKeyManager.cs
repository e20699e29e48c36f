/*
 * Translates key sequences between three forms: the text a user edits, with named keys in braces;
 * an internal code form, where each key is a backslash and two characters and a literal backslash
 * is doubled; and SendKeys-style output text. The static constructor parses the KEYS table and
 * three small special tables into six dictionaries before any method runs.
 * UserSequence2KCodeSequence and KCodeSequence2UserSequence convert between edited and stored
 * text. ValidateUserKeySequence checks the brackets and key names of edited text. The
 * four-argument KCodeSequence2SendKeySequence builds the final output and fills in the login,
 * password and title.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace cz.ralnoria.telvator.safe
{
    internal static class CommandKeyManager
    {

        /// <summary>
        /// Each non-blank line is one group of entries [code,user key,send key]. For example,
        /// [\0D,{Enter},{ENTER}] maps the code \0D to the user key {Enter} and the send key
        /// {ENTER}. Several user keys come from localized resources, so their text depends on the
        /// culture. The {TITLE}, {LOGIN} and {PASSWORD} send keys are placeholders that the
        /// four-argument KCodeSequence2SendKeySequence replaces with real values.
        /// </summary>
        static readonly string KEYS = "\r\n" +
                                      "[\\F0,{" + safe.Properties.Resources.CommandKeyManager_Title + "},{TITLE}] [\\F1,{Login},{LOGIN}] [\\F2,{" + safe.Properties.Resources.CommandKeyManager_Password + "},{PASSWORD}]\r\n" +
                                      "\r\n" +
                                      "[\\F{,{{},{{}] [\\F},{}},{}}] \r\n" +
                                      "\r\n" +
                                      "[\\10,{Shift},+] [\\11,{Ctrl},^]  [\\12,{Alt},%] \r\n" +
                                      "\r\n" +
                                      "[\\09,{Tab},{TAB}] [\\0D,{Enter},{ENTER}] [\\20,{" + safe.Properties.Resources.CommandKeyManager_Space + "}, ]\r\n" +
                                      "\r\n" +
                                      "[\\26,{" + safe.Properties.Resources.CommandKeyManager_Up + "},{UP}] [\\28,{" + safe.Properties.Resources.CommandKeyManager_Down + "},{DOWN}] [\\25,{" + safe.Properties.Resources.CommandKeyManager_Left + "},{LEFT}] [\\27,{" + safe.Properties.Resources.CommandKeyManager_Right + "},{RIGHT}] \r\n" +
                                      "\r\n" +
                                      "[\\24,{Home},{HOME}] [\\23,{End},{END}] [\\2E,{Delete},{DELETE}] [\\08,{Backspace},{BACKSPACE}] \r\n" +
                                      "\r\n" +
                                      "[\\70,{F1},{F1}] [\\71,{F2},{F2}] [\\72,{F3},{F3}] [\\73,{F4},{F4}] [\\74,{F5},{F5}] [\\75,{F6},{F6}] [\\76,{F7},{F7}] [\\77,{F8},{F8}] [\\78,{F9},{F9}] [\\79,{F10},{F10}] [\\7A,{F11},{F11}] [\\7B,{F12},{F12}]  \r\n";

        /// <summary>
        /// Escapes characters that carry meaning in the send form, so typed text such as "1+1" goes
        /// out as "1{+}1". Each line is key:value, split on the colon.
        /// </summary>
        static readonly string SPECIAL_CONVERSION_KCODE_2_SENDKEYS = "\r\n" +
                                                                     "[:{[}\r\n" +
                                                                     "]:{]}\r\n" +
                                                                     "\\\\:\\\r\n" +
                                                                     "+:{+}\r\n" +
                                                                     "^:{^}\r\n" +
                                                                     "%:{%}\r\n" +
                                                                     "(:{(}\r\n" +
                                                                     "):{)}\r\n" +
                                                                     "~:{~}\r\n";

        /// <summary>
        /// Undoes the doubling of literal backslashes when code text is shown to the user.
        /// </summary>
        static readonly string SPECIAL_CONVERSION_KCODE_2_USER = "\r\n" +
                                                                 "\\\\:\\\r\n";
                                                                
        /// <summary>
        /// Doubles each backslash the user typed so it can't be read as the start of a code; for
        /// example, a\b becomes a\\b.
        /// </summary>
        static readonly string SPECIAL_CONVERSION_USER_2_KCODE = "\r\n" +
                                                                 "\\:\\\\\r\n";

        /// <summary>
        /// Filled by LoadKeys from KEYS; a later entry with the same key overwrites an earlier one.
        /// </summary>
        static readonly Dictionary<string, string> _KCode2SendKey = new Dictionary<string, string>();
        static readonly Dictionary<string, string> _KCode2UserKey = new Dictionary<string, string>();
        static readonly Dictionary<string, string> _UserKey2KCode = new Dictionary<string, string>();

        /// <summary>
        /// Filled from the special tables; each conversion applies these before the matching KEYS
        /// dictionary.
        /// </summary>
        static readonly Dictionary<string, string> _KCode2SendKeySpecial = new Dictionary<string, string>();
        static readonly Dictionary<string, string> _KCode2UserKeySpecial = new Dictionary<string, string>();
        static readonly Dictionary<string, string> _UserKey2KCodeSpecial = new Dictionary<string, string>();

        /// <summary>
        /// BAD_BRACKETING covers unbalanced or crossed braces and parentheses; BAD_KEYWORD covers a
        /// braced name that isn't a known user key.
        /// </summary>
        public enum ValidateUserKeySequenceResult { OK, BAD_BRACKETING, BAD_KEYWORD };


        static readonly List<List<string>> _UserKeyGroup = new List<List<string>>();
        /// <summary>
        /// Holds one list per non-blank line of KEYS, seven lists in all, with user keys in table
        /// order. The getter returns the stored list itself, not a copy.
        /// </summary>
        public static List<List<string>> UserKeyGroup
        {
            get { return CommandKeyManager._UserKeyGroup; }
        }


        /// <summary>
        /// Runs once before the class is first used, so every conversion sees fully loaded tables.
        /// </summary>
        static CommandKeyManager()
        {
            LoadKeys(new StringReader(KEYS));
            LoadSpecialKeyConversion(_KCode2SendKeySpecial, new StringReader(SPECIAL_CONVERSION_KCODE_2_SENDKEYS));
            LoadSpecialKeyConversion(_KCode2UserKeySpecial, new StringReader(SPECIAL_CONVERSION_KCODE_2_USER));
            LoadSpecialKeyConversion(_UserKey2KCodeSpecial, new StringReader(SPECIAL_CONVERSION_USER_2_KCODE));            
        }

        /// <summary>
        /// Lines are trimmed and blank ones skipped, so no key or value can start or end with
        /// whitespace. Only the first two colon-separated fields are used, and a line with no colon
        /// throws while the tables load.
        /// </summary>
        private static void LoadSpecialKeyConversion(Dictionary<string, string> dict, TextReader reader)
        {

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Equals("") == true)
                    continue;

                string[] kv = line.Split(':');
                dict[kv[0]] = kv[1];
            }
        }

        /// <summary>
        /// Each non-blank line of the table becomes one group in _UserKeyGroup, and every entry on
        /// it is added to all three KEYS dictionaries.
        /// </summary>
        private static void LoadKeys(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Equals("") == true)
                    continue;

                List<string> userKeys = new List<string>();

                foreach (KeyCommand k in ParseKeys(line))
                {
                    _KCode2SendKey[k.KCode] = k.SendKey;
                    _KCode2UserKey[k.KCode] = k.UserKey;
                    _UserKey2KCode[k.UserKey] = k.KCode;
                    userKeys.Add(k.UserKey);
                }

                _UserKeyGroup.Add(userKeys);
            }
        }


        /// <summary>
        /// Holds one parsed table entry. The constructor takes the user key before the send key,
        /// matching the field order in KEYS.
        /// </summary>
        private class KeyCommand
        {
            public string KCode { get; private set; }
            public string SendKey { get; private set; }
            public string UserKey { get; private set; }

            public KeyCommand(string kcode, string userkey, string sendkey)
            {
                KCode = kcode;
                SendKey = sendkey;
                UserKey = userkey;
            }
        }

        private static IEnumerable<KeyCommand> ParseKeys(string strKeys)
        {
            List<KeyCommand> keys = new List<KeyCommand>();
            // Matches three comma-separated fields inside square brackets, none containing a comma
            // or '>'. The third field is greedy but must be followed by ']'. So in
            // "[\F1,{Login},{LOGIN}] [\F2,..." it backs off to {LOGIN}, at the last ']' before the
            // next comma.
            var regex = "\\[([^>,]+),([^>,]+),([^>,]+)\\]";

            Regex rx = new Regex(regex);

            foreach (Match match in rx.Matches(strKeys))
            {
                KeyCommand k = new KeyCommand(match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value);
                keys.Add(k);
            }

            return keys;
        }

        /// <summary>
        /// Replacements run in dictionary enumeration order over each part between doubled
        /// backslashes, so one entry's output can be rewritten by a later entry. A doubled
        /// backslash is a literal one and never starts a code; the parts are joined with one.
        /// </summary>
        public static string KCodeSequence2UserSequence(string seq)
        {
            // For example, a\\b\0D splits into a and b\0D, which become a and b{Enter} and are
            // joined as a\b{Enter}.
            string[] parts = seq.Split(new string[] { "\\\\" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                string output = parts[i];

                foreach (KeyValuePair<string, string> pair in _KCode2UserKeySpecial)
                {
                    output = output.Replace(pair.Key, pair.Value);
                }

                foreach (KeyValuePair<string, string> pair in _KCode2UserKey)
                {
                    output = output.Replace(pair.Key, pair.Value);
                }

                parts[i] = output;
            }

            return string.Join("\\", parts);
        }


        /// <summary>
        /// Reverses KCodeSequence2UserSequence. Backslashes are doubled first, then user keys
        /// become codes, so a\b{Enter} becomes a\\b{Enter} and then a\\b\0D. The doubling must come
        /// first, because the codes added afterwards start with a single backslash that must stay
        /// single. Unknown names such as {Foo} are left as typed.
        /// </summary>
        internal static string UserSequence2KCodeSequence(string seq)
        {
            string output = seq;

            foreach (KeyValuePair<string, string> pair in _UserKey2KCodeSpecial)
            {
                output = output.Replace(pair.Key, pair.Value);
            }


            foreach (KeyValuePair<string, string> pair in _UserKey2KCode)
            {
                output = output.Replace(pair.Key, pair.Value);
            }

            return output;
        }


        /// <summary>
        /// The main sequence is converted first, which produces the {LOGIN}, {PASSWORD} and {TITLE}
        /// placeholders. Each value then takes the full user-to-send path. EscapeBrackets runs
        /// first, so a password holding "{Enter}" becomes {{}Enter{}}, then \F{Enter\F}, and is
        /// sent as the literal characters, not the Enter key.
        /// </summary>
        internal static string KCodeSequence2SendKeySequence(string seq, string login, string password, string title)
        {
            string seqOutput = KCodeSequence2SendKeySequence(seq);
            login = KCodeSequence2SendKeySequence(UserSequence2KCodeSequence(EscapeBrackets(login)));
            password = KCodeSequence2SendKeySequence(UserSequence2KCodeSequence(EscapeBrackets(password)));
            title = KCodeSequence2SendKeySequence(UserSequence2KCodeSequence(EscapeBrackets(title)));

            seqOutput = seqOutput.Replace("{LOGIN}", login)
                                .Replace("{PASSWORD}", password)
                                .Replace("{TITLE}", title);


            return seqOutput;
        }

        private static string KCodeSequence2SendKeySequence(string seq)
        {
            // Only "\n" is removed, and "\r" stays; sequences end lines with {ENTER} and not with
            // a real line break. A doubled backslash is a literal one and never starts a code, so
            // the parts between are converted and joined with one backslash.
            string[] parts = seq.Replace("\n", "").Split(new string[] { "\\\\" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                string seqOutput = parts[i];

                //special cases (such as special characters must be escaped)
                foreach (KeyValuePair<string, string> pair in _KCode2SendKeySpecial)
                {
                    seqOutput = seqOutput.Replace(pair.Key, pair.Value);
                }

                // Codes are replaced after the escapes above, so the + and ^ that codes produce
                // for Shift and Ctrl are not escaped again; for example, \10a becomes +a, while a
                // typed 1+1 becomes 1{+}1.
                foreach (KeyValuePair<string, string> pair in _KCode2SendKey)
                {
                    seqOutput = seqOutput.Replace(pair.Key, pair.Value);
                }

                parts[i] = seqOutput;
            }

            return string.Join("\\", parts);
        }

        /// <summary>
        /// Rewrites each brace as the user key for a literal brace, so "a{b}" becomes "a{{}b{}}";
        /// every other character is copied unchanged.
        /// </summary>
        private static string EscapeBrackets(string str)
        {
            StringBuilder output = new StringBuilder();

            foreach (char c in str)
            {
                if (c == '{')
                {
                    output.Append("{{}");
                }
                else if (c == '}')
                {
                    output.Append("{}}");
                }
                else
                {
                    output.Append(c);
                }
            }

            return output.ToString();
        }

        /// <summary>
        /// Returns true with OK, or false with the first problem found. badKeyword is filled only
        /// for BAD_KEYWORD and is empty otherwise. For example, {Enter} passes, {Foo} fails with
        /// badKeyword {Foo}, and both "{Enter" and a lone ")" fail with BAD_BRACKETING.
        /// </summary>
        internal static bool ValidateUserKeySequence(string seq, out ValidateUserKeySequenceResult result, out string badKeyword)
        {
            Stack<char> brackets = new Stack<char>();

            string word = "";
            badKeyword = "";

            // The literal-brace and literal-parenthesis forms are removed first so their braces
            // don't count toward nesting; {{}x{}} is checked as plain x.
            seq = seq.Replace("{{}", "").Replace("{}}", "").Replace("{(}","").Replace("{)}","");

            foreach (char c in seq)
            {
                switch (c)
                {
                    case '{':
                        brackets.Push(c);
                        break;
                    case '}':
                        if (brackets.Count == 0 || '{' != brackets.Pop())
                        {
                            result = ValidateUserKeySequenceResult.BAD_BRACKETING;
                            return false;
                        }
                        else
                        {
                            // The collected name is rebuilt with its braces, looked up as an exact
                            // user key, and then cleared for the next name.
                            word = "{" + word + "}";
                            if (_UserKey2KCode.ContainsKey(word) == false)
                            {
                                badKeyword = word;
                                result = ValidateUserKeySequenceResult.BAD_KEYWORD;
                                return false;
                            }
                            else
                            {
                                word = "";
                            }
                        }
                        break;
                    case '(':
                        brackets.Push(c);
                        break;
                    case ')':
                        if (brackets.Count == 0 || '(' != brackets.Pop())
                        {
                            result = ValidateUserKeySequenceResult.BAD_BRACKETING;
                            return false;
                        }
                        break;

                    default:
                        // Characters build the name only while the innermost open bracket is a
                        // brace, so {En(x)ter} is checked as {Enter}; text outside braces is
                        // ignored.
                        if (brackets.Count > 0 && brackets.Peek() == '{') word += c;
                        break;
                }
            }

            // Any bracket still open at the end makes the sequence badly bracketed.
            if (brackets.Count > 0)
            {
                result = ValidateUserKeySequenceResult.BAD_BRACKETING;
                return false;
            }

            result = ValidateUserKeySequenceResult.OK;
            return true;


        }

        /// <summary>
        /// Uses an exact, case-sensitive match against the user keys from KEYS, braces included.
        /// </summary>
        internal static bool IsValidUserKey(string key)
        {
            return _UserKey2KCode.ContainsKey(key);
        }

    }
}
