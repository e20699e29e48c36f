using System;
using System.Diagnostics;
using System.IO;

namespace cz.ralnoria.telvator.utils
{
    /// <summary>
    /// The programs of the TelvaTor pack. A program is installed when its executable lies beside
    /// the running one or, in the build tree, in the output folder of its own project.
    /// </summary>
    public class TelvaTorPackApplication
    {
        public static readonly TelvaTorPackApplication Manager = new TelvaTorPackApplication("Manager", "TelvaTor Manager", "Manager", "Manager");
        public static readonly TelvaTorPackApplication Safe = new TelvaTorPackApplication("Safe", "OKsafe", "OKsafe", "OKsafe");
        public static readonly TelvaTorPackApplication Disk = new TelvaTorPackApplication("Disk", "OKdisk", "OKdisk", "OKdisk");
        public static readonly TelvaTorPackApplication File = new TelvaTorPackApplication("File", "TelvaTor File", "FileGui", "FileGui");
        public static readonly TelvaTorPackApplication Format = new TelvaTorPackApplication("Format", "TelvaTor Format", "Format", null);

        readonly string exeName;
        readonly string projectFolder;

        TelvaTorPackApplication(string id, string name, string exeName, string projectFolder)
        {
            Id = id;
            Name = name;
            this.exeName = exeName;
            this.projectFolder = projectFolder;
        }

        /// <summary>
        /// Key of the program in the settings, e.g. of its default PKCS#11 module.
        /// </summary>
        public string Id { get; private set; }

        public string Name { get; private set; }

        public bool Installed
        {
            get { return ExecutablePath != null; }
        }

        /// <summary>
        /// Null when the program is not installed.
        /// </summary>
        string ExecutablePath
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                string beside = Path.Combine(dir.FullName, exeName + ".exe");
                if (System.IO.File.Exists(beside))
                    return beside;

                // The build tree: <root>/<project>/bin/<configuration>/<framework>/
                if (projectFolder == null || dir.Parent == null)
                    return null;
                string output = Path.Combine(dir.FullName, "..", "..", "..", "..", projectFolder, "bin", dir.Parent.Name, dir.Name);
                if (!Directory.Exists(output))
                    return null;
                string[] exes = Directory.GetFiles(output, "*.exe");
                return exes.Length > 0 ? Path.GetFullPath(exes[0]) : null;
            }
        }

        /// <summary>
        /// Starts the program, under Mono through the mono runtime; does nothing when it is not
        /// installed.
        /// </summary>
        public void RunIfInstalled()
        {
            string path = ExecutablePath;
            if (path == null)
                return;
            if (Type.GetType("Mono.Runtime") != null)
                Process.Start("mono", "\"" + path + "\"");
            else
                Process.Start(path);
        }
    }
}
