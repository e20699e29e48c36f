/*
 * Turns the process command line into a mode (shred, encrypt, decrypt or none) and a list of
 * files. "-s" and "-e" take the remaining arguments as files, and "-d" takes at most one. "-sshm"
 * and "-eshm" take a single number that is the handle of a file-mapping object: the handle is
 * parsed, its whole view is mapped read-only, the UTF-16 text up to the first null character is
 * split like a command line, and the handle is closed. Any failure along the way leaves the result
 * with type NONE.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace cz.ralnoria.telvator.file
{
    class FileGuiCmdArgs
    {
        public TypeOfArguments Type;
        public string[] SourceFiles;
        public string EncryptedFile;

        [Flags]
        enum FileMapAccessType : uint
        {
            Copy = 0x01,
            Write = 0x02,
            Read = 0x04,
            AllAccess = 0x08,
            Execute = 0x0020,
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, FileMapAccessType dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, IntPtr dwNumberOfBytesToMap);

        [DllImport("kernel32.dll")]
        static extern Boolean UnmapViewOfFile(IntPtr lpBaseAddress);
        
        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);
        
        private FileGuiCmdArgs() { Type = TypeOfArguments.NONE; }

        /// <summary>
        /// Returns null instead of throwing, whether the mapping fails (turned into a
        /// Win32Exception from the last error) or parsing fails; the finally block unmaps the view
        /// in both cases. Closing the handle is left to the caller.
        /// </summary>
        private static string [] ExtractSHMParameters (IntPtr hMap) {
            IntPtr pMap=IntPtr.Zero;
            try {
                // A byte count of zero maps the mapping from offset 0 to its end.
                pMap=MapViewOfFile(hMap,FileMapAccessType.Read,0,0,IntPtr.Zero);
                if (pMap==IntPtr.Zero) {
                    throw new Win32Exception();
                }
                return ParseCmdString(Marshal.PtrToStringUni(pMap));
            } catch {
                return null;
            } finally {
                if (pMap!=IntPtr.Zero) {
                    UnmapViewOfFile(pMap);
                }
            }

        }

        /// <summary>
        /// "0x1A4" is lowercased, loses its prefix and parses as hex 420, while "420" parses as
        /// decimal 420. The width follows the process: int on 32-bit, long on 64-bit. A parse
        /// failure returns null before any handle is touched; once parsed, the handle is closed
        /// even if reading the mapping returned null.
        /// </summary>
        private static string[] ExtractSHMParameters(string handleAsString) {
            try {
                handleAsString=handleAsString.Trim().ToLower();
                System.Globalization.NumberStyles numberStyles;
                if (handleAsString.StartsWith("0x")) {
                    numberStyles=System.Globalization.NumberStyles.HexNumber;
                    handleAsString=handleAsString.Substring(2);
                } else {
                    numberStyles=System.Globalization.NumberStyles.Integer;
                }
                IntPtr handle;
                if (IntPtr.Size==4) {
                    handle=new IntPtr(int.Parse(handleAsString,numberStyles));
                } else {
                    handle=new IntPtr(long.Parse(handleAsString,numberStyles));
                }
                string [] retval=ExtractSHMParameters(handle);
                CloseHandle(handle);
                return retval;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Splits on spaces outside double quotes; quote characters toggle the quoted state and are
        /// dropped. Each unquoted space ends a token even if it is empty, so `a  "b c"` gives "a",
        /// "" and "b c", while a trailing empty token is not added.
        /// </summary>
        private static string[] ParseCmdString(string cmdString) {
            List<string> list=new List<string>();
            StringBuilder current=new StringBuilder();
            bool inQuotes=false;
            for (int i=0;i<cmdString.Length;i++) {
                char ch=cmdString[i];
                switch (ch) {
                    case ' ':
                        if (inQuotes) {
                            current.Append(cmdString[i]);
                        } else {
                            list.Add(current.ToString());
                            current=new StringBuilder();
                        }
                        break;
                    case '\"': 
                        inQuotes=!inQuotes;
                        break;
                    default:
                        current.Append(cmdString[i]);
                        break;
                }
            }
            if (current.Length>0) {
                list.Add(current.ToString());
            }
            return list.ToArray();
        }

        /// <summary>
        /// Element 0 of GetCommandLineArgs is the program, so fewer than two elements means no
        /// switch. Switches are matched case-insensitively, and a switch that is unknown or has the
        /// wrong argument count leaves the type as NONE.
        /// </summary>
        public static FileGuiCmdArgs Read() {
            FileGuiCmdArgs args=new FileGuiCmdArgs();
            string[] arguments=Environment.GetCommandLineArgs();
            if (arguments.Length<2) {
                return args;
            }
            if (arguments[1].Equals("-s",StringComparison.CurrentCultureIgnoreCase)) {
                args.Type=TypeOfArguments.FOR_SHRED;
                // "-s" with no further arguments still selects shredding, with an empty file list.
                args.SourceFiles=new string[arguments.Length-2];
                if (args.SourceFiles.Length>0) {
                    Array.Copy(arguments,2,args.SourceFiles,0,arguments.Length-2);
                }
                return args;
            }
            if (arguments[1].Equals("-sshm",StringComparison.CurrentCultureIgnoreCase) && arguments.Length==3) {
                string[] sshmList=ExtractSHMParameters(arguments[2]);
                if (sshmList==null) {
                    return args;
                }
                args.Type=TypeOfArguments.FOR_SHRED;
                args.SourceFiles=sshmList;
                return args;
            }
            if (arguments[1].Equals("-d",StringComparison.CurrentCultureIgnoreCase)) {
                if (arguments.Length>3) { //podporujeme jen 1 soubor k dešifrovani
                    return args;
                }
                args.Type=TypeOfArguments.FOR_DECRYPT;
                // With no file after "-d", EncryptedFile is an empty string, not null.
                args.EncryptedFile=arguments.Length>2?arguments[2]:"";
                return args;
			} else if (arguments[1].Equals("-e",StringComparison.CurrentCultureIgnoreCase)) {
				args.Type=TypeOfArguments.FOR_ENCRYPT;
				args.SourceFiles=new string[arguments.Length-2];
				Array.Copy(arguments,2,args.SourceFiles,0,arguments.Length-2);
				return args;
			} else if (arguments[1].Equals("-eshm",StringComparison.CurrentCultureIgnoreCase) && arguments.Length==3) {
                string [] eshmList=ExtractSHMParameters(arguments[2]);
                if (eshmList==null) {
                    return args;
                }
                args.Type=TypeOfArguments.FOR_ENCRYPT;
                args.SourceFiles=eshmList;
                return args;
			}
			return args;
		}

		public enum TypeOfArguments{NONE,FOR_DECRYPT,FOR_ENCRYPT,FOR_SHRED};

    }
}
