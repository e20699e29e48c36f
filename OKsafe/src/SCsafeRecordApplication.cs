/*
 * Read-only record for an application entry, built from one DER sequence of a database. Its data
 * lives only in these properties. ToAsn1Object, Commit and Revert all throw NotSupportedException,
 * so this record cannot be written back or have changes undone.
 */
using System;
using System.Text;

using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    class SCsafeRecordApplication : OKsafeRecord, IApplicationRecord
    {
        public bool Active { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string KeysCommand { get; set; }

        /// <summary>
        /// SEQUENCE { name, login, password, keys command (code form) } of UTF8Strings, as
        /// SCsafeDatabase reads it; the layout has no active flag, so every record is active.
        /// </summary>
        public SCsafeRecordApplication(DerSequence seq)
            : base("")
        {
            Name = DerUtf8String.GetInstance(seq[0]).GetString();
            Login = DerUtf8String.GetInstance(seq[1]).GetString();
            Password = DerUtf8String.GetInstance(seq[2]).GetString();
            KeysCommand = DerUtf8String.GetInstance(seq[3]).GetString();
            Active = true;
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
            // Lists every field, the password included, on one line.
            sb.AppendFormat("  Name: '{0}' Login: '{1}' Passwd: '{2}' Command: '{3}' Active: '{4}' ", Name, Login, Password, KeysCommand, Active);
            return sb.ToString();
        }

        /// <summary>
        /// Commit and Revert both throw, so callers cannot persist or roll back changes to this
        /// record.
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
