/*
 * WinApi: stand-in for user32's RegisterWindowMessage and the broadcast of a registered window
 * message to all top-level windows (HWND_BROADCAST), which cannot be had here: Mono's Windows
 * Forms carry no window messages between processes. Built into OKdisk (005).
 * A registered message is a number in the range Windows gives them (0xC000 to 0xFFFF), the same
 * for the same name in every process. A broadcast writes the file
 * $SECURITY_STUBS_DIR/winapi/<name> (default ~/.security-stubs/winapi); every process that
 * registered the name watches that file and hands the message to the window procedure of each of
 * its open forms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.utils
{
    public static class WinApi
    {
        private static Dictionary<uint, string> _names = new Dictionary<uint, string>();
        private static Dictionary<uint, FileSystemWatcher> _watchers = new Dictionary<uint, FileSystemWatcher>();

        private static string messageDir()
        {
            string dir = Environment.GetEnvironmentVariable("SECURITY_STUBS_DIR");
            if (String.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".security-stubs");
            }
            return Path.Combine(dir, "winapi");
        }

        /// <summary>
        /// The message number of a name; throws Win32Exception when it cannot be watched
        /// </summary>
        public static uint registerWindowMessage(string name)
        {
            uint hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            uint msg = 0xC000u + hash % 0x4000u;
            lock (_names)
            {
                if (_watchers.ContainsKey(msg))
                {
                    return msg;
                }
                try
                {
                    Directory.CreateDirectory(messageDir());
                    FileSystemWatcher w = new FileSystemWatcher(messageDir(), name);
                    w.Changed += (sender, e) => deliver(msg);
                    w.Created += (sender, e) => deliver(msg);
                    w.EnableRaisingEvents = true;
                    _watchers[msg] = w;
                    _names[msg] = name;
                }
                catch (Exception ex)
                {
                    throw new Win32Exception(ex.Message);
                }
            }
            return msg;
        }

        /// <summary>
        /// Sends a registered message to the open forms of every process that registered it
        /// </summary>
        public static void broadcastMessage(uint msg)
        {
            string name;
            lock (_names)
            {
                if (!_names.TryGetValue(msg, out name))
                {
                    throw new Win32Exception("message not registered");
                }
            }
            try
            {
                File.WriteAllText(Path.Combine(messageDir(), name), DateTime.UtcNow.Ticks.ToString());
            }
            catch (Exception ex)
            {
                throw new Win32Exception(ex.Message);
            }
        }

        private static void deliver(uint msg)
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                forms.Add(f);
            }
            foreach (Form f in forms)
            {
                try
                {
                    f.BeginInvoke(new MethodInvoker(delegate
                    {
                        Message m = Message.Create(f.Handle, (int)msg, IntPtr.Zero, IntPtr.Zero);
                        f.WindowTarget.OnMessage(ref m);
                    }));
                }
                catch (InvalidOperationException)
                {
                    // a form without a window yet
                }
            }
        }
    }
}
