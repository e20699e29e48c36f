/*
 * Builds installation info plus a module list. The registry fields come from
 * TelvaTorWindowsInstallationInfo.Read, then a native call returns an ANSI XML string that
 * describes the modules. Each module element under the root's modules element becomes a
 * TelvaTorModule built from its child element texts. The native buffer is released in finally, so
 * it is freed even when parsing throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.InteropServices;

namespace cz.ralnoria.telvator.utils.windows
{
    class TelvaTorWindowsInstallationInfoWithModules : TelvaTorInstallationInfoWithModules
    {
        [DllImport("okcommon")]
        static extern IntPtr CreateInstallationInfoXml();

        [DllImport("okcommon")]
        static extern void FreeInstallationInfoXml(IntPtr xml);

        /// <summary>
        /// parent[child] picks the first child element with that name. The method returns that
        /// element's first node value, or null if the element is missing or empty; for example,
        /// &lt;present&gt;true&lt;/present&gt; gives "true".
        /// </summary>
        string GetChildValue(XmlElement parent, string child)
        {
            XmlElement xe = parent[child];
            if (xe == null || !xe.HasChildNodes)
                return null;

            return xe.FirstChild.Value;
        }

        internal TelvaTorWindowsInstallationInfoWithModules()
        {
            TelvaTorWindowsInstallationInfo.Read(this);

            // Stays null when the native call returns a null pointer or the XML has no modules
            // element. An empty modules element gives an empty array.
            Modules = null;

            IntPtr xmlPtr = CreateInstallationInfoXml();
            if (xmlPtr != IntPtr.Zero)
            {
                try
                {
                    string xml = Marshal.PtrToStringAnsi(xmlPtr);

                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(xml);

                    XmlElement xmodules = xdoc.DocumentElement["modules"];
                    if (xmodules != null)
                    {
                        List<TelvaTorModule> modulesList = new List<TelvaTorModule>();

                        // GetElementsByTagName searches all descendants, not only the direct
                        // children.
                        XmlNodeList xmoduleList = xmodules.GetElementsByTagName("module");

                        foreach (XmlNode xm in xmoduleList)
                        {
                            if (!(xm is XmlElement))
                                continue;

                            TelvaTorModule module = new TelvaTorModule();

                            module.FileName = GetChildValue((XmlElement)xm, "fileName");
                            // Present is true only for the text "true", in any letter case.
                            // Missing or other text gives false.
                            module.Present = string.Equals("true", GetChildValue((XmlElement)xm, "present"), StringComparison.CurrentCultureIgnoreCase);
                            module.Version = GetChildValue((XmlElement)xm, "productVersion");
                            module.BitVersion = GetChildValue((XmlElement)xm, "bitVersion");
                            module.TimeStamp = GetChildValue((XmlElement)xm, "timestamp");

                            modulesList.Add(module);
                        }

                        Modules = modulesList.ToArray();
                    }
                }
                finally
                {
                    FreeInstallationInfoXml(xmlPtr);
                }
            }
        }
    }
}
