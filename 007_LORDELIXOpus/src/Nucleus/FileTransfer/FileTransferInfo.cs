/*
 * Defines the error codes shared by upload and download, and the record that carries one piece of
 * a transferred file. ToArray flattens a FileTransferInfo into a five-element object array and
 * GetInfoFromArray rebuilds it, which is the form that crosses the web service. The two must keep
 * the same element order. The chunk number is not part of the array, so callers restore it after
 * rebuilding.
 */
using System;

namespace LORDELIX.Opus.Nucleus.FileTransfer
   {
   /// <summary>
   /// Fehlerglieder
   /// </summary>
   public struct Errors
      {
      public enum Codes
         {
         NoError = 0,
         ParameterCountError = 1,
         ParameterError = 2,
         PathError = 3,
         FileAccessError= 4,
         NoPermisson=5,
         UnknownError = 6,
         Ok = NoError,
         Nothing = NoError
         }

      /// <summary>
      /// Scans the enum values for the given number and returns the match. Any number without a
      /// member maps to UnknownError: 4 gives FileAccessError, while 9 or -1 gives UnknownError. Ok
      /// and Nothing share value 0, so 0 yields a code equal to NoError.
      /// </summary>
      public static Errors.Codes GetErrorCode( int error )
         {
         Errors.Codes tmpCode = Errors.Codes.UnknownError;

         foreach ( Errors.Codes code in Enum.GetValues( typeof( Errors.Codes ) ) )
            {
            if ( (int)code == error )
               {
               tmpCode = code;
               break;
               }
            }
         return tmpCode;
         }

      /// <summary>
      /// Matches the exact, case-sensitive member name. Strings with no match, including null, give
      /// UnknownError.
      /// </summary>
      public static Errors.Codes GetErrorCode( string error )
         {
         Errors.Codes tmpCode = Errors.Codes.UnknownError;

         foreach ( Errors.Codes code in Enum.GetValues( typeof( Errors.Codes ) ) )
            {
            if ( code.ToString() == error )
               {
               tmpCode = code;
               break;
               }
            }
         return tmpCode;
         }
      }
   /// <summary>
   /// Alle Informationen einer Komponenten zum UpDownloaden
   /// </summary>
   public class FileTransferInfo
      {
      private long _size;
      private int _chunks;
      private int _chunk;
      private byte[] _bytes;
      private string _name;
      private int _errorCode;


      public FileTransferInfo()
         {
         _name = null;
         _size = 0;
         // Chunk numbering starts at 1. A chunk count of 0 means the total is not yet known.
         _chunk = 1;
         _chunks = 0;
         _bytes = null;
         _errorCode = (int)Errors.Codes.NoError;
         }

      public long _FileSize
         {
         get { return _size; }
         set { _size = value; }
         }
      public int _Chunk
         {
         get { return _chunk; }
         set { _chunk = value; }
         }
      public int _Chunks
         {
         get { return _chunks; }
         set { _chunks = value; }
         }
      public byte[] _Bytes
         {
         get { return _bytes; }
         set { _bytes = value; }
         }
      public int _ErrorCode
         {
         get { return _errorCode; }
         set { _errorCode = value; }
         }
      public Errors.Codes _Error
         {
         // The stored int is passed through GetErrorCode, so an unknown stored value reads as
         // UnknownError here while _ErrorCode still returns the raw number.
         get { return Errors.GetErrorCode( _errorCode ); }
         set { _errorCode = (int)value; }
         }
      public string _FileName
         {
         get { return _name; }
         set { _name = value; }
         }
      /// <summary>
      /// Rückgabe der Daten aus einem Array
      /// </summary>
      /// <param name="list"></param>
      /// <returns></returns>
      public static FileTransferInfo GetInfoFromArray( object[] list )
         {
         FileTransferInfo downInfo = new FileTransferInfo();
         // The error code goes through Convert, so any numeric type is accepted in slot 0.
         downInfo._errorCode = Convert.ToInt32( list[0] );
         if ( list[1] != null )
            {
            downInfo._name = list[1].ToString();
            }
         // These are direct unboxing casts. Slot 2 must hold a boxed long and slot 3 a boxed int,
         // and a boxed int in slot 2 throws InvalidCastException.
         downInfo._size = (long)list[2];
         downInfo._chunks = (int)list[3];
         downInfo._bytes = (byte[])list[4];
         // The clone is shallow, so the returned object references the same byte array as list[4].
         return downInfo.Clone();
         }
      /// <summary>
      /// Flache Kopie
      /// </summary>
      /// <returns></returns>
      public FileTransferInfo Clone()
         {
         // Scalars are copied, but _bytes stays the same array shared by both copies.
         return (FileTransferInfo)this.MemberwiseClone();
         }
      /// <summary>
      /// Schreiben der Daten in ein Array
      /// </summary>
      /// <returns></returns>
      public object[] ToArray()
         {
         // This order must match the indexes read in GetInfoFromArray. _chunk is left out.
         return new object[] { _errorCode, _name, _size, _chunks, _bytes };
         }

      }
   }
