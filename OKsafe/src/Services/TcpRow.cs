using System.Net;
using System.Net.NetworkInformation;

namespace cz.ralnoria.telvator.safe.Services
{
   /// <summary>
   /// Třída reprezentující jeden záznam tcp tabulky.
   /// </summary>
   class TcpRow
   {
      #region Properties
      /// <summary>
      /// Lokální EndPoint odkud se odesílají data.
      /// </summary>
      public IPEndPoint LocalEndPoint
      {
         get; private set;
      }
      /// <summary>
      /// Vzdálený EndPoint kam se odesílají data.
      /// </summary>
      public IPEndPoint RemoteEndPoint { 
         get; private set;
      }
      /// <summary>
      /// Stav soketu.
      /// </summary>
      public TcpState State { 
         get; private set;
      }

      /// <summary>
      /// Id procesu vlastníka tohoto záznamu.
      /// </summary>
      public int ProcessId
      { 
         get; private set;
      }
      #endregion

      #region Constructors
      /// <summary>
      /// Konstruktor.
      /// </summary>
      /// <param name="tcpRow">Strukturovaný záznam tabulky.</param>
      public TcpRow(NativeWin32.TcpRow tcpRow)
      {
         // Copies one native IPv4 row; the process id lets connections be grouped by owner.
         State = tcpRow.state;
         ProcessId = tcpRow.owningPid;

         // The port is stored as bytes in network order, so byte 1 is the high byte and byte 2 the
         // low byte. For example, bytes 0x01 and 0xBB give (1 << 8) + 187 = 443.
         int localPort = (tcpRow.localPort1 << 8) + tcpRow.localPort2 + (tcpRow.localPort3 << 24) + (tcpRow.localPort4 << 16);
         // The IPEndPoint long constructor takes the address in network byte order, which is how
         // the row stores it.
         long localAddress = tcpRow.localAddr;
         LocalEndPoint = new IPEndPoint(localAddress, localPort);

         int remotePort = (tcpRow.remotePort1 << 8) + tcpRow.remotePort2 + (tcpRow.remotePort3 << 24) + (tcpRow.remotePort4 << 16);
         long remoteAddress = tcpRow.remoteAddr;
         RemoteEndPoint = new IPEndPoint(remoteAddress, remotePort);
      }
      #endregion
   }
}
