/*
 * Sends a byte array and a request string to the UploadFile service method and reads the reply as
 * an integer error code. Any non-zero code is turned into an exception whose message is the code
 * name. As with Download, failures come back through except with a null result. On success the
 * returned info is the caller's object, or a fresh one, without any data from the server.
 */
using System;
using System.Web.Services.Protocols;
using LORDELIX.Opus.Nucleus.WebService;

namespace LORDELIX.Opus.Nucleus.FileTransfer
   {
   using Service = LORDELIX.Opus.Nucleus.WebService.Service;
   public class Upload:IDisposable
      {
      #region Members
      private Service _webService;
      #endregion

      /// <summary>
      /// ProxyKlasse
      /// </summary>
      /// <param name="webSerive"></param>
      public Upload( Service webSerive )
         {
         _webService = webSerive;
         }

      /// <summary>
      /// Transfer einer zip-Datei auf den Server
      /// </summary>
      /// <param name="userIdent"></param>
      /// <param name="_transferInfo"></param>
      /// <param name="parameter"></param>
      /// <param name="bytes"></param>
      /// <param name="except"></param>
      /// <returns></returns>
      public FileTransferInfo UploadFile( string userIdent, FileTransferInfo _transferInfo, string[] parameter, byte[] bytes, ref Exception except )
         {
         string request = null;
         Errors.Codes returnCode = Errors.Codes.NoError;
         object serviceReturn = (int)returnCode;
         except = null;
         // The request is built before the try, so errors from Coding.Request.Make go to the
         // caller rather than into except.
         request = Coding.Request.Make( userIdent, Core.Request.MainType._None.ToString(), Core.Request.Type._None.ToString(), parameter );
         try
            {
            if ( _transferInfo == null )
               {
               _transferInfo = new FileTransferInfo();
               }
            // The reply must be a boxed int; any other type makes the cast on the next line throw,
            // which the catch turns into a null result.
            serviceReturn = _webService.CallService( ServiceMethods.UploadFile, new object[] { request, bytes } );
            returnCode = Errors.GetErrorCode( (int)serviceReturn );
            if ( returnCode != Errors.Codes.NoError )
               {
               // The catch just below receives this exception, so the caller sees, for example,
               // the message "PathError" for a reply of 3.
               throw new Exception( returnCode.ToString() );
               }
            }
         catch ( Exception e )
            {
            except = e;
            return null;
            }
         return _transferInfo;
         }

      /// <summary>
      /// This disposes the service object handed to the constructor.
      /// </summary>
      public void Dispose()
         {
         if ( _webService != null )
            {
            _webService.Dispose();
            }
         }

      }
   }
