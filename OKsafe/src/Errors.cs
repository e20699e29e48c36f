namespace cz.ralnoria.telvator.safe
{
   using System;

   /// <summary>
   /// Vyjímka signalizující chybný formát databáze.
   /// </summary>
   internal class DatabaseFormatException: Exception
   {
      /// <summary>
      /// Thrown when stored database data does not have the expected format.
      /// </summary>
      public DatabaseFormatException()
      {
      }
   }

   /// <summary>
   /// Vyjímka signalizující chybný PIN.
   /// </summary>
   internal class InvalidPINException: Exception
   {
      /// <summary>
      /// Thrown when the card rejects the PIN; the message is passed through.
      /// </summary>
      public InvalidPINException(string msg)
         : base(msg)
      {
      }
   }
}
