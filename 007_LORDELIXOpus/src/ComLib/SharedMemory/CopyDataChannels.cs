using System;
using System.Collections;
using System.Windows.Forms;
namespace LORDELIX.Opus.ComLib.SharedMemory
{
	/// <summary>
	/// The CopyDataChannels class is the container for all CopyDataChannel objects created
	/// by the CopyData class.
	/// </summary>
	public class CopyDataChannels: DictionaryBase 
	{
		/// <summary>
		/// Window handed to every channel created by Add.
		/// </summary>
		private NativeWindow owner;
		/// <summary>
		/// Returns an ennumerator to iterate thru the List
		/// </summary>
		public IEnumerator GetEnumerator()
		{
            return this.Dictionary.Values.GetEnumerator();
		}

		/// <summary>
		/// The Item property accesses the CopyDataChannel object at the 
		/// specified index.
		/// </summary>
		public CopyDataChannel this[int index]
		{
			// Walks the dictionary in hash order, so an index does not follow insertion order; an
			// out-of-range index returns null rather than throwing.
			get
			{
				CopyDataChannel selectedItem = null;
				int i=-1;
				foreach (CopyDataChannel item in Dictionary.Values)
				{
					i++;
					if(i==index)
					{
						selectedItem=item;
						break;
					}
				}
				return selectedItem;
			}
		}

		/// <summary>
		/// The Item property looks up and returns an object based on its channel name.
		/// </summary>
		/// <value>CopyDataChannel</value>
		public CopyDataChannel this[String channelName]
		{
			get
			{
				return (CopyDataChannel)Dictionary[channelName];
			}
		}
		/// <summary>
		/// The Add method adds an CopyDataChannel to the collection
		/// </summary>
		public void Add(string channelName)
		{
			CopyDataChannel cc = new CopyDataChannel(this.owner,channelName);
			// Channel names are the dictionary keys, so adding a name already present throws.
			Dictionary.Add(channelName,cc);
		}
		
		/// <summary>
		/// The Remove method removes an CopyDataChannel from the collection 
		/// without releasing the resources.
		/// </summary>
		public void Remove(string channelName)
		{
			// An unknown name does nothing; a known one is disposed through OnRemoveComplete.
			Dictionary.Remove(channelName);
		}

		/// <summary>
		/// Determines if a ChannelName is in the collection
		/// </summary>
		public bool Contains(string channelName)
		{
			return Dictionary.Contains(channelName);
		}

		/// <summary>
		/// The OnClear method releases the resources in the CopyDataChannel objects 
		/// before clearing the collection.
		/// </summary>
		protected override void OnClear()
		{
			// Runs before the entries are dropped, so every channel is disposed while still
			// reachable.
			foreach (CopyDataChannel cc in Dictionary.Values)
			{
				cc.Dispose();
			}
			base.OnClear ();
		}


		/// <summary>
		/// The OnRemove method releases the resources from the CopyDataChannel object
		/// before removing it from the collection.
		/// </summary>
		protected override void OnRemoveComplete(object key, object data)
		{
			((CopyDataChannel)data).Dispose ();
			base.OnRemove (key, data);
		}

		/// <summary>
		/// This method is called when the handle of the parent object changes.
		/// </summary>
		public void OnHandleChange()
		{
			// Forwards the owner's handle change to every registered channel.
			foreach (CopyDataChannel cc in Dictionary.Values)
			{
				cc.OnHandleChange();
			}
			
		}
		
		/// <summary>
		/// The constructor simply intializes the object.
		/// </summary>
		internal CopyDataChannels(NativeWindow owner) 
		{
			this.owner = owner;
		}
		
	}
}
