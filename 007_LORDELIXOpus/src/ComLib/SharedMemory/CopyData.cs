using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using System.IO;

namespace LORDELIX.Opus.ComLib.SharedMemory
{
	/// <summary>
	/// The CopyData class extends the NativeWindow class in order to provide
	/// sending and receiving WM_COPYDATA messages.
	/// </summary>
	public class CopyData : NativeWindow, IDisposable
    {
		#region Variables
		private const int		WM_COPYDATA=74;
		private const int		WM_DESTROY=2;
		private bool			disposed=false;
		private CopyDataChannels	channels;
        #endregion

        #region Events
        public event DataReceivedEventHandler DataReceived;
		#endregion

		#region Window procedure
		/// <summary>
		/// The WndProc function will receive WM_COPYDATA messages and raise the
		/// DataReceived event.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if(m.Msg==WM_COPYDATA)
			{
				COPYDATASTRUCT cds = new COPYDATASTRUCT();
				Type mytype = cds.GetType();
				cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, mytype);
				
				// Get the data from the unmanaged buffer while the buffer is still valid
				if(cds.cbData>0)
				{
					// Create a managed memory buffer
					byte[] buffer = new byte[cds.cbData];

					// Copy the buffer of the specified size from the unmanaged memory to managed memory
					Marshal.Copy(cds.lpData, buffer, 0, cds.cbData);
					
					// Create a memorystream on the buffer
					MemoryStream ms = new MemoryStream(buffer);
					
					// Create the BinaryFormatter; its binder reads only the types a message holds
					BinaryFormatter f = new BinaryFormatter { Binder = new MessageBinder() };
					
					// Deserialize the Stream data; a message of other types is not taken
					CopyDataObjectData data;
					try
					{
						data = f.Deserialize(ms) as CopyDataObjectData;
					}
					catch (SerializationException)
					{
						data = null;
					}


					if(data != null && channels.Contains(data.Channel))
					{

						// Create a DataReceivedArgs object
						DataReceivedEventArgs e = new DataReceivedEventArgs(data.Channel,data.Data,data.Sent);

						// Process the Event
						this.OnDataReceived(e);
					
						// Set the return value
						m.Result=(IntPtr)1;
					}
				}
			}
			else if(m.Msg==WM_DESTROY)
			{
				this.channels.OnHandleChange();
				base.OnHandleChange();
			}
			base.WndProc (ref m);
		}

		/// <summary>
		/// Makes the WndProc method public.
		/// </summary>
		public void HandleWndProc(ref Message message)
		{
			this.WndProc(ref message);
		}
		#endregion
        
        #region Events generated
        /// <summary>
        /// Processes the DataReceived event
        /// </summary>
        protected void OnDataReceived(DataReceivedEventArgs e) 
		{
            this.DataReceived(this, e);
		}

		/// <summary>
		/// Notifies the channels of the handle change and calls the base OnHandleChange method.
		/// </summary>
		protected override void OnHandleChange()
		{
			channels.OnHandleChange();
			base.OnHandleChange ();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the CopyDataChannels collection
		/// </summary>
		public CopyDataChannels Channels
		{
			get { return channels;}
		}
		#endregion

		#region Public interface
		/// <summary>
		/// Disposes the object
		/// </summary>
		public void Dispose()
		{
			if(!this.disposed)
			{
				channels.Clear();
				this.ReleaseHandle();
				channels=null;
				this.disposed=true;
	            System.GC.SuppressFinalize(this);
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes the CopyDataChannel
		/// </summary>
		public CopyData()
		{
			channels = new CopyDataChannels(this);
		}

		/// <summary>
		/// Cleans up the object before it is removed from memory.
		/// </summary>
		~CopyData()
		{
			Dispose();
		}
		#endregion

		/// <summary>
		/// Binds the message wrapper, ComObject, strings, dates and primitive types; any other type
		/// in the received bytes stops the deserialization.
		/// </summary>
		private sealed class MessageBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type != null && (type == typeof(CopyDataObjectData) || type == typeof(ComObject)
					|| type == typeof(string) || type == typeof(DateTime) || type.IsPrimitive))
					return type;
				throw new SerializationException("The type " + typeName + " is not read from a message.");
			}
		}

		/// <summary>
		/// The COPYDATASTRUCT is the key to the WM_COPYDATA messages.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct COPYDATASTRUCT 
		{
			public IntPtr dwData;
			public int    cbData;
			public IntPtr lpData;
		}
    }
}
