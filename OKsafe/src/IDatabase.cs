/*
 * A transactional record store has three factory methods, one per record kind, three arrays
 * listing records by kind, RemoveRecord, and ToByteArray to serialise the whole database.
 */
using System;

namespace cz.ralnoria.telvator.safe
{
    public interface IDatabase : ITransactionAble
    {
        bool IsReadOnly { get; }
		string Name { get; set; }
		
        IWebPageRecord AddRecordForWebPage();
		IApplicationRecord AddRecordForApplication();
		INoteRecord AddRecordForNote();
			
		IApplicationRecord[] Applications { get; }
		IWebPageRecord[] WebPages { get; }
		INoteRecord[] Notes { get; }        

        int Version { get; }
        /// <summary>
        /// Nullable, so a database may have no creation time.
        /// </summary>
        DateTime? CreatedDateTime { get; }

		void RemoveRecord(ICustomRecord record);

		byte[] ToByteArray();
    }
}
