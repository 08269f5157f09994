/*
 * Passes string requests between processes over a .NET Remoting IPC channel. The receiving process
 * calls GenerateReceiver to open a server channel and publish InterCom as a singleton, then
 * attaches handlers to the static OnGetRequest event. The sending process calls GenerateSender, so
 * InterCom objects it creates with new become proxies to that endpoint, and calls Request on them.
 * Request runs in the process hosting the singleton, invokes the handlers one call at a time under
 * a shared mutex, and returns their reply text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Security.Principal;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Web.Security;
using LORDELIX.DHExtension.DBGlobal;

namespace LORDELIX.DHInterCom
{
    public class InterCom : BaseClass
    {
        /// <summary>
        /// Used as the IPC port name by the server and as the host part of the client URL, so both
        /// sides must use the same value.
        /// </summary>
        public static string ChannelName = "IPCChannel_InterCom";
        public static string RemFile = "InterCom.rem";
        /// <summary>
        /// One mutex shared by every Request call in this process, so handlers never run
        /// concurrently.
        /// </summary>
        static readonly Mutex mutex = new Mutex();
        public delegate string OnGetRequestDelegate(string request );
        static OnGetRequestDelegate OnGetRequestEvent;
        /// <summary>
        /// Add and remove swap the delegate with a compare-exchange retry loop, so concurrent
        /// subscribers do not lose each other's changes.
        /// </summary>
        public static event OnGetRequestDelegate OnGetRequest
        {
            add
            {
                OnGetRequestDelegate handler = OnGetRequestEvent;
                OnGetRequestDelegate assumed;
                do
                {
                    assumed = handler;
                    OnGetRequestDelegate newValue = (OnGetRequestDelegate)Delegate.Combine(assumed, value);
                    // If another thread changed the field since it was read, CompareExchange
                    // returns that newer value, which differs from assumed, so the loop retries
                    // with it.
                    handler = System.Threading.Interlocked.CompareExchange(ref OnGetRequestEvent, newValue, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                OnGetRequestDelegate handler = OnGetRequestEvent;
                OnGetRequestDelegate assumed;
                do
                {
                    assumed = handler;
                    OnGetRequestDelegate newValue = (OnGetRequestDelegate)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref OnGetRequestEvent, newValue, assumed);
                }
                while (handler != assumed);
            }
        }

        public string Request(string request)
        {
            string toReturn = null;

            try
            {
                ////  The mutex ensures a synchronization through threads. Multiple accesses to that shared object, is synchronized by furthermore using the Mutex object.

                mutex.WaitOne();
                // With several handlers attached, invoking the combined delegate returns only the
                // last handler's result.
                if (OnGetRequestEvent != null)
                {
                    toReturn = OnGetRequestEvent(request);
                }
                // A missing handler or a null reply becomes the text "False".
                if (toReturn == null)
                    toReturn = false.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            finally
            {
                // Runs even when the handler throws, so later callers are not left waiting.
                mutex.ReleaseMutex();
            }

            return toReturn;
        } // function

        public static bool GenerateReceiver()
        {
            try
            {
                //Receiving part
                IDictionary props = new Hashtable();
                props["portName"] = ChannelName;
                string impLevel = TokenImpersonationLevel.None.ToString();
                props["tokenImpersonationLevel"] = impLevel;
                props["strictBinding"] = false;
                props["secure"] = true;
                // Only the current Windows account may connect to this channel.
                props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                props["exclusiveAddressUse"] = false;

                BinaryServerFormatterSinkProvider fprov = new BinaryServerFormatterSinkProvider();
                IpcServerChannel serverch =
                    new IpcServerChannel(props, fprov);

                // A failure here is ignored, so a second call after the channel is registered
                // still goes on to publish the service type.
                try
                {
                    //Registerieung (keine Fehler - wenn der davor schon mit registriert wurde!)
                    ChannelServices.RegisterChannel(serverch, true);
                }
                catch { }
                //6-Verbindung einrichten
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(InterCom), RemFile, WellKnownObjectMode.Singleton);             

                return true;
            }
            catch (Exception)
            {
                // Any failure while building or publishing the channel is reported only as false.
                return false;
            }
        }

        public static bool GenerateSender()
        {


            //IPC - Client
            IpcClientChannel client = new IpcClientChannel();

            //Registerieung (keine Fehler - wenn der davor schon mit registriert wurde!)
            try
            {
                ChannelServices.RegisterChannel(client, true);
            }
            catch { }


            //2. Schritt - Bekanntgabe der Serverregestiregung
            try
            {
                RemotingConfiguration.RegisterWellKnownClientType(typeof(InterCom),
                    "ipc://" + ChannelName + "/" + RemFile);
            }
            catch (Exception)
            {
                // Only a failed type mapping gives false; a failed channel registration above is
                // ignored.
                return false;
            }
            
            
            return true;
            
            
            
        }



    }

}
