/*
 * Application record holding login, password, key command and active flag next to the name from
 * its base class, with a one-level undo. Each setter saves the value from before the first change
 * since the last Commit or Revert. Commit discards these saved values, and Revert restores them.
 * ToAsn1Object and the DerSequence constructor use the same five-element order, so a record
 * written by one is read by the other.
 */
using System;
using System.Text;
using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    internal class OKsafeRecordApplication : OKsafeRecord, IApplicationRecord
    {
        private Boolean active;
        /// <summary>
        /// Nullable so that a saved false is distinct from nothing saved.
        /// </summary>
        private Boolean? activeToRevert;
        public Boolean Active
        {
            get
            {
                return active;
            }
            set
            {
                if (!activeToRevert.HasValue)
                {
                    activeToRevert = active;
                }
                active = value;
            }
        }

        private String login;
        private String loginToRevert = null;
        public String Login
        {
            get
            {
                return login;
            }
            set
            {
                // Only the first change is saved. For example, if login is "x" and is set to "a"
                // and then "b", the saved value stays "x" and Revert returns to "x".
                if (loginToRevert == null)
                {
                    loginToRevert = login;
                }
                login = value;
            }
        }

        private String password;
        private String passwordToRevert = null;
        public String Password
        {
            get
            {
                return password;
            }
            set
            {
                if (passwordToRevert == null)
                {
                    passwordToRevert = password;
                }
                password = value;
            }
        }

        private String keysCommand;
        private String keysCommandToRevert = null;
        public String KeysCommand
        {
            get
            {
                return keysCommand;
            }
            set
            {
                if (keysCommandToRevert == null)
                {
                    keysCommandToRevert = keysCommand;
                }
                keysCommand = value;
            }
        }

        internal OKsafeRecordApplication(String name)
            : base(name)
        {
            // Fields are set directly, so a new record starts with nothing to revert and Revert
            // without a Commit keeps these values.
            keysCommand = "";
            login = "";
            password = "";
            active = true;
        }

        /// <summary>
        /// Field order must match ToAsn1Object: name, login, password, command, active. A wrong
        /// type or a short sequence throws NullReferenceException or an index error. Fields are
        /// set directly so a decoded record starts with nothing to revert.
        /// </summary>
        internal OKsafeRecordApplication(DerSequence seq)
            : base("")
        {
            name = (seq[0] as DerUtf8String).GetString();
            login = (seq[1] as DerUtf8String).GetString();
            password = (seq[2] as DerUtf8String).GetString();
            keysCommand = (seq[3] as DerUtf8String).GetString();
            active = (seq[4] as DerBoolean).IsTrue;
        }

        public override Asn1Object ToAsn1Object()
        {
            // The element order here must stay in step with the DerSequence constructor, which
            // reads by position.
            Asn1Encodable[] seq = new Asn1Encodable[5];

            seq[0] = new DerUtf8String(Name);
            seq[1] = new DerUtf8String(Login);
            seq[2] = new DerUtf8String(Password);
            seq[3] = new DerUtf8String(KeysCommand);
            seq[4] = Active == false ? DerBoolean.False : DerBoolean.True;

            return new DerSequence(seq);
        }

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("  Name: '{0}' Login: '{1}' Passwd: '{2}' Command: '{3}' Active: '{4}' ", Name, Login, Password, KeysCommand, Active);

            return builder.ToString();
        }

        /// <summary>
        /// The base commit runs first, then the saved values are cleared so the current values
        /// become the new revert point.
        /// </summary>
        public override void Commit()
        {
            base.Commit();

            activeToRevert = null;
            passwordToRevert = null;
            loginToRevert = null;
            keysCommandToRevert = null;
        }

        /// <summary>
        /// Restores only the fields changed since the last Commit and clears their saved values, so
        /// a second Revert leaves these fields as they are.
        /// </summary>
        public override void Revert()
        {
            base.Revert();

            if (activeToRevert.HasValue)
            {
                active = activeToRevert.Value;
                activeToRevert = null;
            }

            if (passwordToRevert != null)
            {
                password = passwordToRevert;
                passwordToRevert = null;
            }

            if (loginToRevert != null)
            {
                login = loginToRevert;
                loginToRevert = null;
            }

            if (keysCommandToRevert != null)
            {
                keysCommand = keysCommandToRevert;
                keysCommandToRevert = null;
            }
        }
    }
}
