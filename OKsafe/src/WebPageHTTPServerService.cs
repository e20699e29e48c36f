/*
 * Local HTTP service that answers QUERY and SAVE requests about web page logins, using the data
 * provider reported through DataProviderAdded. Start writes the listening port and UI language to
 * a file in the user's home folder so clients can find the port, and Stop deletes that file. Each
 * connection is checked by ClientConnected, which allows only processes in the same Windows
 * session. GetResponse strips the HTTP headers, reads the method line and sends the request to
 * ResponseForQuery or ResponseForSave. These return a status code line followed by data lines.
 * Errors and missing or read-only providers are reported through MessageRequest. Saved records are
 * announced through the created and updated events.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Runtime.InteropServices;

using cz.ralnoria.telvator.utils.card;
using cz.ralnoria.telvator.utils.gui;
using cz.ralnoria.telvator.safe.Services;
using System.Diagnostics;

namespace cz.ralnoria.telvator.safe
{
    class WebPageHTTPServerService : CustomHTTPServer, ISafeService
    {
        /// <summary>
        /// Name of the file that tells clients the port; PortFile places it in the home folder.
        /// </summary>
        static readonly string PORT_FILENAME = "OKsafe.port";
        /// <summary>
        /// Expected first line of the request body, matched exactly after trimming.
        /// </summary>
        static readonly string METHOD_QUERY = "QUERY";
        static readonly string METHOD_SAVE = "SAVE";

        #region properties

        /// <summary>
        /// Only one provider is held at a time: the last one added. Removing any provider clears
        /// it.
        /// </summary>
        private IDataProvider DataProvider { get; set; }

        #endregion

        #region events

        /// <summary>
        /// Raised only after a new record has been saved successfully.
        /// </summary>
        public event RecordModifiedHandler WebPageRecordCreated;
        /// <summary>
        /// Raised only after an existing record's new login and password have been saved
        /// successfully.
        /// </summary>
        public event RecordModifiedHandler WebPageRecordUpdated;
        /// <summary>
        /// Raised with the current DataProvider, which may be null, and a ServiceMessageType.
        /// </summary>
        public event ShowMessageHandler MessageRequest;

        #endregion

        #region public methods

        public WebPageHTTPServerService()
        {
            // With no provider, every request returns 501 until DataProviderAdded is called.
            DataProvider = null;
        }

        public override void Start()
        {
            base.Start();

            // Written after base.Start, so the file exists only once the server has started. If
            // base.Start throws, no file is written.
            CreatePortLanguageFile();
        }

        public override void Stop()
        {
            // The file is removed before the base server stops; a failed delete is ignored.
            if (File.Exists(PortFile))
            {
                DeletePortLanguageFile();
            }

            base.Stop();
        }

        #endregion

        #region event handlers

        #endregion

        #region private methods

        private void DeletePortLanguageFile()
        {
            try
            {
                // Delete errors are swallowed so that stopping the service never fails because of
                // this file.
                File.Delete(PortFile);
            }
            catch (Exception)
            {
            }
        }

        private string PortFile
        {
            get
            {
                // If HOMEDRIVE or HOMEPATH is unset, ExpandEnvironmentVariables leaves the %...%
                // text as it is. That is not an existing directory, so the user profile folder is
                // used instead.
                string homepath = Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
                if (!Directory.Exists(homepath)) homepath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return Path.Combine(homepath, PORT_FILENAME);
            }
        }

        private void CreatePortLanguageFile()
        {
            string pfile = PortFile;
            // The file holds two lines: the port number, then TelvaTorApplication.Language.
            string portContent = Port.ToString() + Environment.NewLine + TelvaTorApplication.Language;

            try
            {
                File.WriteAllText(pfile, portContent);
            }
            catch (Exception)
            {
                // without the file no client finds the port
                FireMessageType(ServiceMessageType.GENERIC_ERROR);
            }
        }

        private void FireMessageType(ServiceMessageType msgType)
        {
            // Does nothing when no handler is attached.
            if (MessageRequest != null)
            {
                MessageRequest(DataProvider, msgType);
            }
        }


        #endregion

        #region http

        /// <summary>
        /// Accepts only clients whose process runs in the same session as this process.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        protected override bool ClientConnected(TcpClient client)
        {
            try
            {
                // The connection from the client process also appears in the TCP table. There, its
                // local endpoint is the endpoint this server sees as the client's remote one, and
                // that row gives the owning process ID.
                TcpTable tcpTable = TcpTable.GetExtendedTcpTable(false);
                int? remoteClientProcessId = null; //Nothing.
                foreach (var row in tcpTable.Rows)
                {
                    // If several rows match, the last one's process ID is used.
                    if (row.LocalEndPoint.Equals(client.Client.RemoteEndPoint))
                    {
                        remoteClientProcessId = row.ProcessId;
                    }
                }

                if (remoteClientProcessId == null)
                {
                    // A connection whose process cannot be found is refused.
                    return false; //Nothing found anyway PID unknown.
                }

                uint safewinlogonSessId; // Session of safe processes.
                if (!NativeWin32.ProcessIdToSessionId((uint)Process.GetCurrentProcess().Id, out safewinlogonSessId))
                {
                    throw new Exception("ProcessIdToSessionId(safe) GetLastWin32Error " + Marshal.GetLastWin32Error());
                }

                uint remoteClientSessId; // Session of OKplugin process.
                if (!NativeWin32.ProcessIdToSessionId((uint)remoteClientProcessId, out remoteClientSessId))
                {
                    throw new Exception("ProcessIdToSessionId(client) GetLastWin32Error " + Marshal.GetLastWin32Error());
                }

                // The connection is accepted only when both session IDs are equal. Any exception
                // above also refuses it.
                return (remoteClientSessId == safewinlogonSessId);
            }
            catch (Exception)
            {
                return false; //Something went wrong anyway PID unknown.
            }
        }

        protected override string GetResponse(string recievedData)
        {
            try
            {
                // Drops everything up to and including the first blank line, leaving only the
                // request body.
                string RequestData = FilterData(recievedData);

                StringReader srRequest = new StringReader(RequestData);
                string RequestMethod = srRequest.ReadLine().Trim();

                string Response;
                if (RequestMethod == METHOD_QUERY)
                {
                    Response = ResponseForQuery(srRequest.ReadLine().Trim());
                }
                else if (RequestMethod == METHOD_SAVE)
                {
                    // SAVE reads three more lines in the order URL, login, password. Each is
                    // trimmed, so spaces at either end of a password are lost. A missing line
                    // makes ReadLine return null, and Trim then throws, which ends in the 500
                    // reply below.
                    Response = ResponseForSave(srRequest.ReadLine().Trim(), srRequest.ReadLine().Trim(), srRequest.ReadLine().Trim());
                }
                else
                {
                    throw new ClientDataFormatException("Unknown command " + RequestMethod);
                }

                return Response;
            }
            catch (Exception ex)
            {
                FireMessageType(ServiceMessageType.GENERIC_ERROR);
                // Errors caught here give a single-line reply, unlike the "500 ERR" plus a newline
                // from the response methods.
                return "500 ERR " + ex.Message;
            }
        }

        private string ResponseForSave(string url, string login, string passwd)
        {
            if (DataProvider == null)
            {
                FireMessageType(ServiceMessageType.NO_PROVIDER);
                return "501 ERR Warning No data provider";
            }

            // A read-only provider is refused before any search, so nothing is changed.
            if (DataProvider.IsReadOnly)
            {
                FireMessageType(ServiceMessageType.READ_ONLY_PROVIDER);
                return "502 Warning Read-only provider";
            }

            try
            {
                // The delegates capture this local copy, so the save goes to the provider that was
                // searched even if DataProvider is reassigned meanwhile.
                IDataProvider provider = DataProvider;

                IWebPageRecord webPageRecord = SearchForWebPageRecordByURL(provider, url);

                CardOperationProc save = null;
                if (webPageRecord != null)
                {
                    webPageRecord.Login = login;
                    webPageRecord.Password = passwd;

                    if (save == null)
                    {
                        save = delegate(object o)
                        {
                            provider.Save();
                        };
                    }

                    // CardOperationDlg.Start runs the save delegate and returns the exception it
                    // raised, or null. A failure is rethrown into the catch below.
                    Exception error = CardOperationDlg.Start(null, "Creating record...", save, null);

                    if (error != null)
                    {
                        throw error;
                    }

                    if (WebPageRecordUpdated != null)
                    {
                        WebPageRecordUpdated(provider, webPageRecord);
                    }
                }
                else
                {
                    // When no record matches, the full requested URL becomes the new record's
                    // Name.
                    webPageRecord = provider.Database.AddRecordForWebPage();
                    webPageRecord.Name = url;
                    webPageRecord.Login = login;
                    webPageRecord.Password = passwd;

                    if (save == null)
                    {
                        save = delegate(object o)
                        {
                            provider.Save();
                        };
                    }

                    Exception error = CardOperationDlg.Start(null, "Creating record...", save, null);

                    if (error != null)
                    {
                        // The newly added record is taken out again, so a failed save does not
                        // leave it in the database.
                        provider.Database.RemoveRecord(webPageRecord);

                        throw error;
                    }

                    if (WebPageRecordCreated != null)
                    {
                        WebPageRecordCreated(provider, webPageRecord);
                    }
                }

                return "200 OK";
            }
            catch (Exception ex)
            {
                FireMessageType(ServiceMessageType.GENERIC_ERROR);
                // Any failure, including one from the save, is reported as GENERIC_ERROR and
                // returned with its message on a second line.
                return "500 ERR" + Environment.NewLine + ex.Message;
            }
        }

        private IWebPageRecord SearchForWebPageRecordByURL(IDataProvider provider, string requestedURL)
        {
            IWebPageRecord webPageRecord = null;
            int len = 0;
            // A match must take in the whole host, up to the first '/', '?' or '#' after "//", so
            // "https://example.org" does not match "https://example.org.net/".
            int hostStart = requestedURL.IndexOf("//");
            int hostEnd = requestedURL.IndexOfAny(new char[] { '/', '?', '#' }, hostStart < 0 ? 0 : hostStart + 2);

            // search for longest URL match
            foreach (IWebPageRecord record in provider.Database.WebPages)
            {
                string currURL = record.Name;
                if (record.Active && requestedURL.StartsWith(currURL, StringComparison.OrdinalIgnoreCase) && (currURL.Length > len)
                    && currURL.Length >= (hostEnd < 0 ? requestedURL.Length : hostEnd))
                {
                    webPageRecord = record;
                    len = currURL.Length;
                }
            }

            return webPageRecord;
        }

        /// <summary>
        /// Unlike a save, a lookup does not need a writable provider.
        /// </summary>
        private string ResponseForQuery(string url)
        {
            if (DataProvider == null)
            {
                FireMessageType(ServiceMessageType.NO_PROVIDER);
                return "501 ERR No data provider";
            }

            try
            {
                IDataProvider provider = DataProvider;

                IWebPageRecord webPageRecord = SearchForWebPageRecordByURL(provider, url);

                if (webPageRecord != null)
                {
                    // Sends the status, then the login and the password, each on its own line.
                    return "200 OK" + Environment.NewLine + webPageRecord.Login + Environment.NewLine + webPageRecord.Password;
                }
                else
                {
                    // A 100 status means the request worked but found no record.
                    return "100 OK" + Environment.NewLine + "No web page record found";
                }
            }
            catch (Exception ex)
            {
                // Lookup failures return a 500 reply but do not raise MessageRequest.
                return "500 ERR" + Environment.NewLine + ex.Message;
            }
        }

        private string FilterData(string recievedData)
        {
            // An empty line ends the HTTP headers. Without one, the request is rejected as
            // malformed.
            int posOfDataDelimeter = recievedData.IndexOf("\r\n\r\n");

            if (posOfDataDelimeter == -1)
            {
                throw new ClientDataFormatException("WebPageHTTPServerService.FilterData() no data delimeter (empty line) found.");
            }

            // Adding 4 skips the "\r\n\r\n" itself. For example, "POST / HTTP/1.1\r\nHost:
            // x\r\n\r\nQUERY" yields "QUERY".
            return recievedData.Substring(posOfDataDelimeter + 4);
        }

        #endregion

        #region ISafeService Members

        // only win message from OKsafe.
        public void ProcessMessage(ref System.Windows.Forms.Message msg)
        {
            // nothing
        }

        /// <summary>
        /// Replaces any provider set before.
        /// </summary>
        public void DataProviderAdded(IDataProvider provider)
        {
            DataProvider = provider;
        }

        public void DataProviderRemoved(IDataProvider provider)
        {
            // Clears the provider whichever provider is passed in.
            DataProvider = null;
        }

        #endregion
    }

    /// <summary>
    /// Thrown for a request with no header end or an unknown method. GetResponse turns it into a
    /// 500 reply carrying its message.
    /// </summary>
    class ClientDataFormatException : Exception
    {
        public ClientDataFormatException(string msg) : base(msg) { }
    }
}
