using System;

namespace zalvoLix.Utl3Lib
{
   /// <summary>
   /// Exception that indicates a UTL-3 communication error
   /// </summary>
   public class UtlException:Exception
   {
      #region Constructors
      /// <summary>
      /// Simple constructor with custom message
      /// </summary>
      /// <param name="Message"></param>
      public UtlException(string Message) : base(Message)
      {
      }
      #endregion
   }
}
