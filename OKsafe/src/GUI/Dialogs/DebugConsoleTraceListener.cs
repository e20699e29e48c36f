/*
 * Sends System.Diagnostics trace output to a debug console dialog by passing each message to its
 * Log method.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe.GUI.Dialogs
{
    internal class DebugConsoleTraceListener : TraceListener
    {
        DebugConsoleDlg dlg;

        public DebugConsoleTraceListener(DebugConsoleDlg dlg)
        {
            this.dlg = dlg;
        }

        public override void Write(string message)
        {
            dlg.Log(message);
        }

        public override void WriteLine(string message)
        {
            // WriteLine logs the message and then a separate newline, so the dialog receives two
            // Log calls.
            dlg.Log(message);
            dlg.Log(Environment.NewLine);
        }
    }
}
