using System;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.card;
using Xunit;

namespace Security.Tests.Utils
{
    public class CardOperationDlgTests
    {
        [Fact]
        public void WorkersOwnExceptionIsReturnedAndStartAndCheckFails()
        {
            // The test thread is not a UI thread: the wait window runs a message loop of its own.
            InvalidOperationException thrown = new InvalidOperationException("card removed");
            object state = new object(), seen = null;
            Assert.Null(CardOperationDlg.Start(null, "Working", o => seen = o, state));
            Assert.Same(state, seen);
            Assert.Same(thrown, CardOperationDlg.Start(null, "Working", o => { throw thrown; }, null));

            // StartAndCheck shows the error in a message box, which the timer closes.
            Timer closer = new Timer();
            closer.Interval = 200;
            closer.Tick += delegate
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (!(form is CardOperationDlg))
                        form.Close();
            };
            closer.Start();
            Assert.False(CardOperationDlg.StartAndCheck(null, "Working", o => { throw thrown; }, null));
            Assert.True(CardOperationDlg.StartAndCheck(null, "Working", o => { }, null));
            closer.Dispose();
        }
    }
}
