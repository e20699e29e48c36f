/*
 * A record holding a name, login, password and active flag that round-trips through a four-element
 * DER sequence. It extends the base commit/revert tracking to its own fields: each setter saves
 * the value from before the first change, Commit drops the saved values, and Revert restores them.
 */
using System.Text;

using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    internal class OKsafeRecordWebPage: OKsafeRecord, IWebPageRecord
    {
        private bool active;
        /// <summary>
        /// This is nullable so that "no pending change" is distinct from a saved value of false.
        /// </summary>
        private bool? activeToRevert;
        private string login;
        private string loginToRevert;
        private string password;
        private string passwordToRevert;

        public bool Active { get { return active; } set { if (!activeToRevert.HasValue) activeToRevert = active; active = value; } }
        public string Login { get { return login; } set { if (loginToRevert == null) loginToRevert = login; login = value; } }
        public string Password { get { return password; } set { if (passwordToRevert == null) passwordToRevert = password; password = value; } }

        internal OKsafeRecordWebPage(string name)
            : base(name)
        {
            login = "";
            password = "";
            active = true;
        }

        /// <summary>
        /// Expects UTF-8 strings at positions 0 to 2 and a boolean at 3, in the order ToAsn1Object
        /// writes them. The fields are assigned directly, so the decoded values do not count as
        /// pending changes.
        /// </summary>
        internal OKsafeRecordWebPage(DerSequence seq)
            : base("")
        {
            name = (seq[0] as DerUtf8String).GetString();
            login = (seq[1] as DerUtf8String).GetString();
            password = (seq[2] as DerUtf8String).GetString();
            active = (seq[3] as DerBoolean).IsTrue;
        }

        public override Asn1Object ToAsn1Object()
        {
            return new DerSequence(new Asn1Encodable[] {
                new DerUtf8String(Name),
                new DerUtf8String(Login),
                new DerUtf8String(Password),
                Active == false ? DerBoolean.False : DerBoolean.True
            });
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("  URL: '{0}' Login: '{1}' Password: '{2}' Active: '{3}' ", Name, Login, Password, Active);
            return sb.ToString();
        }

        public override void Commit()
        {
            base.Commit();
            activeToRevert = null;
            passwordToRevert = null;
            loginToRevert = null;
        }

        public override void Revert()
        {
            // The base call restores the name. Each field is restored only if a value was saved,
            // and its saved slot is then cleared, so a second Revert does nothing.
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
        }
    }
}
