using System;
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.Asn1;
using cz.ralnoria.telvator.safe.Properties;

namespace cz.ralnoria.telvator.safe
{
    /// <summary>
    /// The current, writable database. Its bytes are DER:
    /// SEQUENCE { version INTEGER, created GeneralizedTime, name UTF8String,
    /// applications SEQUENCE OF, web pages SEQUENCE OF, notes SEQUENCE OF }.
    /// Added and removed records and the name are kept by Commit and undone by Revert, together
    /// with each record's own edits.
    /// </summary>
    internal class OKsafeDatabase : IDatabase
    {
        public static readonly int CURRENT_VERSION = 1;

        // One list for the three kinds; records are found by reference, because Asn1Encodable
        // compares by content and two new records of a kind are equal.
        private List<OKsafeRecord> records = new List<OKsafeRecord>();
        private List<OKsafeRecord> committedRecords = new List<OKsafeRecord>();
        private string name;
        private string committedName;

        public OKsafeDatabase()
        {
            Version = CURRENT_VERSION;
            // Whole seconds in UTC, as the DER time keeps them, so the ticks survive a reload.
            long now = DateTime.UtcNow.Ticks;
            CreatedDateTime = new DateTime(now - now % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            Name = "";
            Commit();
        }

        /// <summary>
        /// Reads the sequence written by ToByteArray; DatabaseManager has checked its shape.
        /// </summary>
        internal OKsafeDatabase(Asn1Sequence seq)
        {
            Version = DerInteger.GetInstance(seq[0]).Value.IntValue;
            CreatedDateTime = DerGeneralizedTime.GetInstance(seq[1]).ToDateTime();
            Name = DerUtf8String.GetInstance(seq[2]).GetString();
            foreach (DerSequence rec in (Asn1Sequence)seq[3])
            {
                records.Add(new OKsafeRecordApplication(rec));
            }
            foreach (DerSequence rec in (Asn1Sequence)seq[4])
            {
                records.Add(new OKsafeRecordWebPage(rec));
            }
            foreach (DerSequence rec in (Asn1Sequence)seq[5])
            {
                records.Add(new OKsafeRecordNote(rec));
            }
            Commit();
        }

        public bool IsReadOnly { get { return false; } }

        public string Name { get { return name; } set { name = value; } }

        public int Version { get; set; }

        public DateTime? CreatedDateTime { get; set; }

        public IApplicationRecord[] Applications { get { return records.OfType<IApplicationRecord>().ToArray(); } }

        public IWebPageRecord[] WebPages { get { return records.OfType<IWebPageRecord>().ToArray(); } }

        public INoteRecord[] Notes { get { return records.OfType<INoteRecord>().ToArray(); } }

        public IApplicationRecord AddRecordForApplication()
        {
            return Add(new OKsafeRecordApplication(Resources.OKsafeDatabase_DEFAULT_APP_RECORD_NAME));
        }

        public IWebPageRecord AddRecordForWebPage()
        {
            return Add(new OKsafeRecordWebPage(Resources.OKsafeDatabase_DEFAULT_WEB_PAGE_RECORD_NAME));
        }

        public INoteRecord AddRecordForNote()
        {
            return Add(new OKsafeRecordNote(Resources.OKsafeDatabase_DEFAULT_NOTE_RECORD_NAME));
        }

        private T Add<T>(T record) where T : OKsafeRecord
        {
            records.Add(record);
            return record;
        }

        /// <summary>
        /// Removes that very record; a record that is not in the database is ignored.
        /// </summary>
        public void RemoveRecord(ICustomRecord record)
        {
            int index = records.FindIndex(r => ReferenceEquals(r, record));
            if (index >= 0)
            {
                records.RemoveAt(index);
            }
        }

        public byte[] ToByteArray()
        {
            return new DerSequence(
                new DerInteger(Version),
                new DerGeneralizedTime(CreatedDateTime.Value),
                new DerUtf8String(Name),
                new DerSequence(records.OfType<OKsafeRecordApplication>().ToArray()),
                new DerSequence(records.OfType<OKsafeRecordWebPage>().ToArray()),
                new DerSequence(records.OfType<OKsafeRecordNote>().ToArray())).GetDerEncoded();
        }

        public void Commit()
        {
            foreach (OKsafeRecord record in records)
            {
                record.Commit();
            }
            committedRecords = new List<OKsafeRecord>(records);
            committedName = name;
        }

        public void Revert()
        {
            records = new List<OKsafeRecord>(committedRecords);
            name = committedName;
            foreach (OKsafeRecord record in records)
            {
                record.Revert();
            }
        }
    }
}
