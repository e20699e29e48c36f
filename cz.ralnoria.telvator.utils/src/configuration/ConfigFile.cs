/*
 * Reads a key=value file into a dictionary, serves and changes values through the indexer, and
 * writes the whole dictionary back on Save. The location choice is resolved to a path once at read
 * time, so Save writes to the path that was read, or that would have been read. Keys are trimmed
 * and compared case-sensitively; values keep their spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace cz.ralnoria.telvator.utils.configuration
{
    /// <summary>
    /// A text file of "key=value" lines. Lines without '=' are skipped.
    /// </summary>
    public class ConfigFile
    {
        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        ConfigFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// A missing file reads as empty; Save creates it.
        /// </summary>
        public static ConfigFile Read(string fileName, ConfigFileLocation where)
        {
            ConfigFile config = new ConfigFile(GetPath(fileName, where));
            if (File.Exists(config.path))
            {
                foreach (string line in File.ReadAllLines(config.path, Encoding.UTF8))
                {
                    int eq = line.IndexOf('=');
                    // eq > 0 also skips lines that start with '=', since their key would be empty.
                    // Example: "name = x" stores key "name" with value " x"; a repeated key keeps
                    // its last value.
                    if (eq > 0)
                        config.values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
                }
            }
            return config;
        }

        /// <summary>
        /// The user's and all users' files lie in a RalnoRia\TelvaTor folder of the application data.
        /// </summary>
        static string GetPath(string fileName, ConfigFileLocation where)
        {
            string userPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalnoRia", "TelvaTor", fileName);
            string allUsersPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalnoRia", "TelvaTor", fileName);
            switch (where)
            {
                case ConfigFileLocation.CurrentUserOnly:
                    return userPath;
                case ConfigFileLocation.AllUsersOnly:
                    return allUsersPath;
                case ConfigFileLocation.CurrentUserOrAllUsers:
                    // Prefers the user's file; the all-users file is used only when it exists and
                    // the user's file does not. With neither present, the user path is chosen, so
                    // Save creates the user's file.
                    return File.Exists(userPath) || !File.Exists(allUsersPath) ? userPath : allUsersPath;
                case ConfigFileLocation.WORKING_DIRECTORY:
                    return Path.Combine(Environment.CurrentDirectory, fileName);
                default:
                    // Any other location takes fileName as given, so a relative name resolves
                    // against the working directory.
                    return fileName;
            }
        }

        /// <summary>
        /// Null for a key the file does not hold.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                return values.TryGetValue(key, out value) ? value : null;
            }
            set
            {
                // Setting null keeps the key; Save writes it as "key=", which reads back as the
                // empty string.
                values[key] = value;
            }
        }

        public void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            // Rewrites the whole file from the dictionary, so lines skipped on reading are lost
            // and line order follows the dictionary's enumeration.
            File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
        }
    }
}
