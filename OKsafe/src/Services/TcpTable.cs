using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System;
using System.Collections;
using System.Collections.Generic;

namespace cz.ralnoria.telvator.safe.Services
{
   /// <summary>
   /// Třída reprezentující tabulku všech TCP spojení.
   /// </summary>
   class TcpTable : IEnumerable<TcpRow>
   {
      #region Properties
      private IEnumerable<TcpRow> tcpRows;

      /// <summary>
      /// Řádky tabulky.
      /// </summary>
      public IEnumerable<TcpRow> Rows
      {
         get { return tcpRows;}
      }
      #endregion

      #region Constructors
      /// <summary>
      /// Privátní konstruktor tabulky TCP spojení.
      /// </summary>
      /// <param name="tcpRows">Řádky tabulky.</param>
      private TcpTable(IEnumerable<TcpRow> tcpRows)
      {
         this.tcpRows = tcpRows;
      }
      #endregion

      #region Methods
      /// <summary>
      /// Vrací enumerátor řádků tabulky.
      /// </summary>
      /// <returns>Objekt enumerátoru</returns>
      IEnumerator IEnumerable.GetEnumerator()
      {
         return tcpRows.GetEnumerator();
      }

      /// <summary>
      /// Vrací enumerátor řádků tabulky.
      /// </summary>
      /// <returns>Objekt enumerátoru</returns>
      public IEnumerator<TcpRow> GetEnumerator()
      {
         return tcpRows.GetEnumerator();
      }
      #endregion

      #region Static methods
      /// <summary>
      /// Vrací tabulku TCP spojení.
      /// </summary>
      /// <param name="sorted">Příznak seřazení tabulky.</param>
      /// <returns>Tabulka TCP spojení.</returns>
      public static TcpTable GetExtendedTcpTable(bool sorted)
      {
         // Left empty when either native call fails, so callers get an empty table rather than an
         // exception.
         var tcpRows = new List<TcpRow>();
         IntPtr tcpTable = IntPtr.Zero;
         int tcpTableLength = 0;

         // The first call passes no buffer so that it fails and writes the required byte size into
         // tcpTableLength; a zero return means nothing was sized and nothing is read.
         if (NativeWin32.GetExtendedTcpTable(tcpTable, ref tcpTableLength, sorted, 2, NativeWin32.TcpTableType.OwnerPidAll, 0) != 0)
         {
            // The finally block frees the unmanaged buffer even if marshalling a row throws.
            try
            {
               tcpTable = Marshal.AllocHGlobal(tcpTableLength);
               // Address family 2 is IPv4 (AF_INET). If the table grows between the two calls,
               // this call fails and no rows are returned.
               if (NativeWin32.GetExtendedTcpTable(tcpTable, ref tcpTableLength, sorted, 2, NativeWin32.TcpTableType.OwnerPidAll, 0) == 0)
               {
                  // Skutečná data.
                  var table = (NativeWin32.TcpTable)Marshal.PtrToStructure(tcpTable, typeof(NativeWin32.TcpTable));

                  // Vyhledá první záznam tabulky.
                  var rowPtr = (IntPtr)((long)tcpTable + Marshal.SizeOf((object)table.length));
                  // Rows follow the leading count field back to back, so each step advances by one
                  // native row size.
                  for (int i = 0; i < table.length; ++i)
                  {
                     // Vytvoří do seznamu řádek tabulky TCP.
                     tcpRows.Add(new TcpRow((NativeWin32.TcpRow)Marshal.PtrToStructure(rowPtr, typeof(NativeWin32.TcpRow))));

                     // Přejde na další záznam
                     rowPtr = (IntPtr)((long)rowPtr + Marshal.SizeOf(typeof(NativeWin32.TcpRow)));
                  }
               }
            }
            finally
            {
               // Guards against AllocHGlobal having thrown before a pointer was assigned.
               if (tcpTable != IntPtr.Zero)
                  Marshal.FreeHGlobal(tcpTable);
            }
         }
         return new TcpTable(tcpRows);
      }
      #endregion
   }
}
