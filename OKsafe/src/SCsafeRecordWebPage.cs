/*
 * Read-only web page record built from a URL and a DER sequence of form items. Each item holds an
 * enumerated field type followed by a value. Login and password are taken from items of type 0 and
 * 1, and URL items and unknown types are skipped. As with the application record, ASN.1 output,
 * Commit and Revert all throw NotSupportedException.
 */
using System;
using System.Text;

using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    class SCsafeRecordWebPage : OKsafeRecord, IWebPageRecord
    {
        public bool Active { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }


        /// <summary>
        /// The URL becomes Name. Login starts as an empty string; Password stays null unless a
        /// password item is present.
        /// </summary>
        public SCsafeRecordWebPage(string url, DerSequence prFormData)
            : base("")
        {
            Name = url;
            Active = true;
            Login = "";
            // Records whether a password item has been read yet, which limits which later login
            // items may replace Login.
            bool passwordFromSSLFormFound = false;

            foreach (DerSequence sequFormItem in prFormData)
            {
                DerEnumerated fieldType = (DerEnumerated)sequFormItem[0];
                switch (fieldType.Value.IntValue)
                {
                    case 0: // form.LoginField
                        DerUtf8String loginField = sequFormItem[1] as DerUtf8String;
                        // Before any password item, each login item overwrites Login. After one,
                        // only an empty Login is filled. For example, login "a", password "p",
                        // login "b" keeps "a"; password "p", login "b" gives "b".
                        if (!passwordFromSSLFormFound || Login == "")
                        {
                            Login = loginField.GetString();
                        }
                        break;

                    case 1: // form.PasswordField
                        DerUtf8String passwordField = sequFormItem[1] as DerUtf8String;
                        // When several password items appear, the last one wins.
                        Password = passwordField.GetString();
                        passwordFromSSLFormFound = true;
                        break;

                    case 2: // form.URL 
                        break;

                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// No encoding back to ASN.1 exists for this type.
        /// </summary>
        public override Asn1Object ToAsn1Object()
        {
            throw new NotSupportedException();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("  URL: '{0}' Login: '{1}' Password: '{2}' Active: '{3}' ", Name, Login, Password, Active);
            return sb.ToString();
        }

        /// <summary>
        /// Commit and Revert both throw, so changes to this record cannot be persisted or rolled
        /// back.
        /// </summary>
        public override void Commit()
        {
            throw new NotSupportedException();
        }

        public override void Revert()
        {
            throw new NotSupportedException();
        }
    }
}
