/*
 * Fetches a component from a web service in one call. It builds a request string from the user
 * ident and parameters, calls ComponentDownload, and rebuilds the returned object array into a
 * FileTransferInfo. Failures come back through the ref parameter with a null result instead of
 * being thrown. Dispose disposes the service passed to the constructor, so the caller hands that
 * object over.
 */
using System;
using System.Web.Services.Protocols;
using LORDELIX.Opus.Nucleus.WebService;

namespace LORDELIX.Opus.Nucleus.FileTransfer
   {
   using Service = LORDELIX.Opus.Nucleus.WebService.Service;
   public class Download:IDisposable
      {                                    
                                
      private Service _webService;

      /// <summary>
      /// ProxyKlasse
      /// </summary>
      /// <param name="webSerive"></param>
      public Download( Service webSerive )
         {
         _webService = webSerive;
         }

      /// <summary>
      /// Download einer Komponenten vom Server
      /// </summary>
      /// <param name="userIdent"></param>
      /// <param name="_transferInfo"></param>
      /// <param name="parameter"></param>
      /// <param name="except"></param>
      /// <returns></returns>
      public FileTransferInfo DownloadComponent( string userIdent, FileTransferInfo _transferInfo, string[] parameter, ref Exception except )
         {
         string request = null;
         except = null;
         // The request is built before the try, so an exception from Coding.Request.Make reaches
         // the caller instead of landing in except.
         request = Coding.Request.Make( userIdent, Core.Request.MainType._None.ToString(), Core.Request.Type._None.ToString(), parameter );
         try
            {
            if ( _transferInfo == null )
               {
               _transferInfo = new FileTransferInfo();
               }
            Log(string.Format("\t\t S: {0}",DateTime.Now.ToString("ddMMyyyyHHmmss.ffff")));
            // The reply must be an object array in the order FileTransferInfo.ToArray writes:
            // error code, name, size, chunk count, bytes.
            object[] returnArray = (object[])_webService.CallService( ServiceMethods.ComponentDownload, new object[] { request } );

            Log(string.Format("\t\t E: {0}", DateTime.Now.ToString("ddMMyyyyHHmmss.ffff")));
            // With a null reply, _transferInfo becomes null and the next line throws. The catch
            // then returns null with except set.
            if ( returnArray == null )
               {
               _transferInfo = null;
               }
            // GetInfoFromArray always starts with chunk 1, so the caller's chunk number is saved
            // here and put back after the rebuild. For example, a request for chunk 3 still
            // reports chunk 3.
            int chunk= _transferInfo._Chunk;
            _transferInfo = FileTransferInfo.GetInfoFromArray( returnArray );
            _transferInfo._Chunk = chunk;
            }
         catch ( Exception e )
            {
            except = e;
            return null;
            }
         return _transferInfo;
         }

      public void Dispose()
         {
         if ( _webService != null )
            {
            _webService.Dispose();
            }
         }

      private void Log( string lines )
         {
         }

      }
   }
