using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils;
using cz.ralnoria.telvator.utils.gui;
using Xunit;

namespace Security.Tests.Utils
{
    public class TelvaTorApplicationTests
    {
        /// <summary>
        /// Records what the host did with it and never shows itself: OnBeforeRun says no.
        /// </summary>
        class HookForm : Form, IFormWithOnRun, IFormWithActivationState
        {
            internal static Action BeforeRun = () => { };
            internal static int BeforeRuns, AfterRuns;
            internal static ActivationInfo Activation;

            public ActivationInfo ActivationInfo { set { Activation = value; } }
            public bool OnBeforeRun() { BeforeRuns++; BeforeRun(); return false; }
            public void OnAfterRun() { AfterRuns++; }
        }

        [Fact]
        public void RunHandsOverActivationAndStopsWhenBeforeRunRefuses()
        {
            HookForm.BeforeRuns = HookForm.AfterRuns = 0;
            TelvaTorApplication.Run(typeof(HookForm));

            Assert.Equal(1, HookForm.BeforeRuns);
            Assert.Equal(0, HookForm.AfterRuns);
            Assert.Equal(ActivationState.NOT_ACTIVATED_OR_EXPIRED, HookForm.Activation.State);
        }

        [Fact]
        public void SingleInstanceLockRefusesSecondHolderInThisAndAnotherProcess()
        {
            int refused = 0;
            HookForm.BeforeRuns = 0;
            // While the first instance runs, a second start is refused; after it ends, a start runs.
            HookForm.BeforeRun = () =>
            {
                HookForm.BeforeRun = () => { };
                TelvaTorApplication.RunSingleInstanceApplication(typeof(HookForm), () => refused++);
            };
            TelvaTorApplication.RunSingleInstanceApplication(typeof(HookForm), () => refused++);
            Assert.Equal(1, refused);
            TelvaTorApplication.RunSingleInstanceApplication(typeof(HookForm), () => refused++);
            Assert.Equal(2, HookForm.BeforeRuns);

            // Another process holds the lock until its input ends.
            string lockFile = Path.Combine(Path.GetTempPath(), "telvator-" + Environment.UserName + "-" + typeof(HookForm).FullName + ".lock");
            ProcessStartInfo start = new ProcessStartInfo("flock", "-n \"" + lockFile + "\" -c \"echo held; cat\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = start.RedirectStandardInput = true;
            using (Process holder = Process.Start(start))
            {
                try
                {
                    Assert.Equal("held", holder.StandardOutput.ReadLine());
                    TelvaTorApplication.RunSingleInstanceApplication(typeof(HookForm), () => refused++);
                    Assert.Equal(2, refused);
                    Assert.Equal(2, HookForm.BeforeRuns);
                }
                finally
                {
                    holder.StandardInput.Close();
                    holder.WaitForExit();
                }
            }
            File.Delete(lockFile);
        }
    }
}
