using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1;

namespace cz.ralnoria.telvator.safe
{
    /// <summary>
    /// Read-only view: IsReadOnly is always true, every add or remove throws NotSupportedException,
    /// and Commit and Revert do nothing.
    /// </summary>
    class SCsafeDatabase : IDatabase, ITransactionAble
    {
        private List<IApplicationRecord> appsList;
        private List<IWebPageRecord> webpageList;
        private List<INoteRecord> notesList;
        private byte[] data;

        /// <summary>
        /// Of the legacy layout only a web page's form data is known; this reads SEQUENCE {
        /// version INTEGER, applications, web pages, notes }, each a SEQUENCE OF records, a web
        /// page being SEQUENCE { url UTF8String, form data } and a note read as an OKsafe note.
        /// The lists are sorted by name and the bytes are kept as given.
        /// </summary>
        internal SCsafeDatabase(byte[] data, Asn1Sequence seq)
        {
            this.data = data;
            Version = DerInteger.GetInstance(seq[0]).Value.IntValue;
            appsList = new List<IApplicationRecord>();
            foreach (DerSequence rec in (Asn1Sequence)seq[1])
            {
                appsList.Add(new SCsafeRecordApplication(rec));
            }
            webpageList = new List<IWebPageRecord>();
            foreach (DerSequence rec in (Asn1Sequence)seq[2])
            {
                webpageList.Add(new SCsafeRecordWebPage(DerUtf8String.GetInstance(rec[0]).GetString(), (DerSequence)rec[1]));
            }
            notesList = new List<INoteRecord>();
            foreach (DerSequence rec in (Asn1Sequence)seq[3])
            {
                notesList.Add(new OKsafeRecordNote(rec));
            }
            appsList.Sort(CompareRecordsByName);
            webpageList.Sort(CompareRecordsByName);
            notesList.Sort(CompareRecordsByName);
        }

        /// <summary>
        /// Text dump with one section per record kind. An empty list prints "&lt;None&gt;" instead
        /// of items.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb
                .AppendLine("SCsafe ASN1. Database")
                .AppendFormat("Version: {0}", Version).AppendLine();
            sb.AppendLine("Applications:");
            if (appsList.Count == 0)
            {
                sb.AppendLine("  <None>");
            }
            else
            {
                foreach (IApplicationRecord item in appsList)
                {
                    sb.AppendLine(item.ToString());
                }
            }
            sb.AppendLine();
            sb.AppendLine("Browsers:");
            if (webpageList.Count == 0)
            {
                sb.AppendLine("  <None>");
            }
            else
            {
                foreach (IWebPageRecord item in webpageList)
                {
                    sb.AppendLine(item.ToString());
                }
            }
            sb.AppendLine();
            sb.AppendLine("Notes:");
            if (notesList.Count == 0)
            {
                sb.AppendLine("  <None>");
            }
            else
            {
                foreach (INoteRecord item in notesList)
                {
                    sb.AppendLine(item.ToString());
                }
            }
            sb.AppendLine();
            return sb.ToString();
        }

        private static int CompareRecordsByName(ICustomRecord a, ICustomRecord b)
        {
            return String.Compare(a.Name, b.Name);
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so changes by the caller alter this
        /// database's bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            return data;
        }

        //
        // Summary:
        //     Gets version of database.
        //
        // Returns:
        //     version of database
        public int Version { get; private set;}
        //
        // Summary:
        //     Gets date and time when database was created.
        //
        // Returns:
        //     date and time when database was created
        public Nullable<DateTime> CreatedDateTime { get { return null; } }

        //
        // Summary:
        //     Create new application record.
        //
        // Returns:
        //     created application record
        public IApplicationRecord AddRecordForApplication()
        {
            // New records cannot be created in this format.
            throw new NotSupportedException();
        }
        //
        // Summary:
        //     Create new browser record.
        //
        // Returns:
        //     created browser record
        public IWebPageRecord AddRecordForWebPage()
        {
            // New records cannot be created in this format.
            throw new NotSupportedException();
        }
        //
        // Summary:
        //     Create new note record.
        //
        // Returns:
        //     created note record
        public INoteRecord AddRecordForNote()
        {
            // New records cannot be created in this format.
            throw new NotSupportedException();
        }
        //
        // Summary:
        //     Gets registered applications in database.
        //
        // Returns:
        //     registered applications as array of application records
        public IApplicationRecord[] Applications
        {
            // ToArray gives a new array each call, so callers cannot add to or remove from the
            // internal list.
            get { return appsList.ToArray(); }
        }
        //
        // Summary:
        //     Gets registered web pages in database.
        //
        // Returns:
        //     registered web pages as array of webpage records
        public IWebPageRecord[] WebPages
        {
            get { return webpageList.ToArray(); }
        }
        //
        // Summary:
        //     Gets registered notes in database.
        //
        // Returns:
        //     registered notes as array of note records
        public INoteRecord[] Notes
        {
            get { return notesList.ToArray(); }
        }
        //
        // Summary:
        //     Remove record from database.
        //
        // Parameters:
        //   record:
        //     removed record
        public void RemoveRecord(ICustomRecord record)
        {
            // Records cannot be removed in this format.
            throw new NotSupportedException();
        }
        //
        // Summary:
        //     Gets value indicating if database is read-only.
        //
        // Returns:
        //     true if database is read-only, otherwise false
        public bool IsReadOnly { get { return true; } }

        //
        // Summary:
        //     Gets or sets name of database.
        //
        // Returns:
        //     name of database
        public string Name { get { return "SCsafe RO"; } set { } }

        /// <summary>
        /// Nothing is ever changed, so there is nothing to write.
        /// </summary>
        public void Commit()
        {
        }

        /// <summary>
        /// Nothing is ever changed, so there is nothing to undo.
        /// </summary>
        public void Revert()
        {
        }
    }
}
