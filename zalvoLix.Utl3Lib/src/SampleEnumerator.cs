using System;
using System.Collections.Generic;
using System.Collections;

namespace zalvoLix.Utl3Lib
{
   /// <summary>
   /// An IEnumerator used by SampleList to enumerate <see cref="Sample"/>s contained.
   /// </summary>
   /// <typeparam name="T">No matter what you enter here, becasue Sample is hard coded into the class!</typeparam>
   public class SampleEnumerator<T>:IEnumerator<T>
   {
      private readonly SampleList m_SampleList;
      /// <summary>
      /// Starts before the first element, so MoveNext must be called before Current.
      /// </summary>
      private int position = -1;

      /// <summary>
      /// Initalzie this class
      /// </summary>
      /// <param name="sampleList"></param>
      public SampleEnumerator(SampleList sampleList)
      {
         m_SampleList = sampleList;
      }

      #region IEnumerator Members

      /// <summary>
      /// Moves one sample further into the list. Returns false if no more items are in the list.
      /// </summary>
      /// <returns></returns>
      public bool MoveNext()
      {
         position++;
         // Count is read on every step, so samples added during enumeration are included.
         return (position < m_SampleList.Count);

      }

      /// <summary>
      /// Resets the Enumerator
      /// </summary>
      public void Reset()
      {
         position = -1;
      }

      /// <summary>
      /// Provide access to the current object on which enumeration is done.
      /// </summary>
      public object Current
      {
         get
         {
            // An index outside the list, before MoveNext or past the end, becomes
            // InvalidOperationException as IEnumerator requires.
            try
            {
               return m_SampleList[position];
            }
            catch (Exception)
            {

               throw new InvalidOperationException();
            }
         }
      }

      T IEnumerator<T>.Current
      {
         get { return (T)Current; }
      }
      #endregion

      #region IDisposable Members
      /// <summary>
      /// No IDisposables in here, so this is empty
      /// </summary>
      public void Dispose()
      {
         // no Dispose needed in here
      }
      #endregion



   }
}
