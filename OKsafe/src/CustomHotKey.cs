using System;
using System.Windows.Forms;

namespace cz.ralnoria.telvator.safe
{
    /// <summary>
    /// Base for a global hotkey. A subclass supplies ProcessHotKey, and the owning form must pass
    /// its window messages to ProcessMessage.
    /// </summary>
    public abstract class CustomHotKey
    {
        public Keys HotKey { get; set; }

        //The modifiers consts - codes
        private const uint MOD_ALT = 0x0001;
        private const uint MOD_CONTROL = 0x0002;
        private const uint MOD_SHIFT = 0x0004;
        private const uint MOD_WIN = 0x0008;

        private int hotkeyID;

        private Form recieveForm;

        public CustomHotKey(int id, Keys keys, Form recieveForm)
        {
            IsRunning = false;
            HotKey = keys;
            hotkeyID = id;
            this.recieveForm = recieveForm;

            // Reading Handle creates the form's window if it does not exist yet. The id stored
            // here is compared against the foreground window's id in ProcessMessage.
            NativeWin32.GetWindowThreadProcessId(recieveForm.Handle, out thisAppID);
        }

        //Key Registration Function
        private bool RegisterHotKey(Keys kKey)
        {
            // Keys.None registers nothing and returns false.
            if (kKey == Keys.None) return false;

            //Define the var to hold the modifiers code
            uint iModCode = 0;

            //Check the pressed modifiers
            if ((kKey & Keys.Shift) != 0) iModCode = iModCode | MOD_SHIFT;

            if ((kKey & Keys.Alt) != 0) iModCode = iModCode | MOD_ALT;

            if ((kKey & Keys.Control) != 0) iModCode = iModCode | MOD_CONTROL;

            //Extract the code for the pressed key itself
            //*Need to do this cos e.KeyData gives key and modifier 
            //*e.g. Pressed Ctrl+A would give CtrlA not A
            uint iKeyCode = (uint)(kKey & Keys.KeyCode);

            //Unregister the hotkey first if anything registered
            UnregisterHotKey();

            //Call the API Registration function
            try
            {
                // Any earlier registration under this id was removed just above. For Ctrl+Shift+A
                // this passes modifiers 0x0006 and key code 0x41.
                if (NativeWin32.RegisterHotKey(recieveForm.Handle, hotkeyID, iModCode, iKeyCode))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            // Exceptions from the native call are swallowed and reported as a failed registration.
            return false;
        }

        //Unregister Key Function
        private bool UnregisterHotKey()
        {
            //Call the API Unregister function
            try
            {
                return NativeWin32.UnregisterHotKey(recieveForm.Handle, hotkeyID);
            }
            catch (Exception)
            {
                // as in RegisterHotKey: a failed native call, or a window already gone, is no
                // registration to remove
                return false;
            }
        }

        //review messages of parent form
        public void ProcessMessage(ref Message msg)
        {
            //window message by a hot key
            if (msg.Msg == NativeWin32.WM_HOTKEY)
            {
                //get id of key
                int id = (int)msg.WParam;

                //is this hot key
                if (id == hotkeyID)
                {
                    //is the application active?
                    uint foregroundWindow;
                    // The action runs only when another program has focus. A press while this
                    // application is in front is ignored.
                    NativeWin32.GetWindowThreadProcessId(NativeWin32.GetForegroundWindow(), out foregroundWindow);

                    //if application is active, don't do anything, 
                    //this way will work default functions when appliction is active (ctrl + x, ctrl + c, ctrl + v...)
                    if (foregroundWindow == thisAppID)
                    {
                        return;
                    }


                    //if not, run function
                    ProcessHotKey();
                }
            }
        }

        //Update Key Bindings and State of Hotkey if is registered 
        public void UpdateHotKey(Keys hotkey)
        {
            //save state of registration
            bool isRunning = IsRunning;

            //stop key capturing when is runnig and want to update setting
            if (IsRunning) Stop();

            // HotKey is changed between Stop and Start so the re-registration uses the new keys.
            HotKey = hotkey;

            //start hotkey registration when hotkey have been registered earlier
            if (isRunning) Start();
        }

        //Start Hotkey capturing and register
        public void Start()
        {
            RegisterHotKey(HotKey);
            // IsRunning becomes true whether or not the registration succeeded.
            IsRunning = true;
        }

        //Stop hotkey capturing
        public void Stop()
        {
            // Calling Stop when not running does nothing.
            if (!IsRunning) return;
            UnregisterHotKey();
            IsRunning = false;
        }

        //Flag that says state of hotkey capturing
        public bool IsRunning { get; private set; }

        //code of thread of application
        private uint thisAppID;

        //Run Function
        protected abstract void ProcessHotKey();
    }
}
