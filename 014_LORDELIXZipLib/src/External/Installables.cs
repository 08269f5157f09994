/*
 * Keeps the components to install, split into ordinary and distribution components, and hands them
 * out so that each manufacturer is worked on by one consumer at a time. Items arrive through Add,
 * which XmlSerializer uses to fill the collection, after which CreateEntriesManufacturerQueue
 * groups the ordinary ones by manufacturer path, adding a \\?\ prefix to non-UNC paths. The
 * parameterless Dequeue opens a manufacturer not yet used, while Dequeue(manufacturer) returns
 * that manufacturer's next item, so later items of a manufacturer come out only when asked for by
 * name. Distribution components are served on their own through DequeueDistributionComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace LORDELIX.ZipLib.External {
    [Serializable]
    public class Installables : IEnumerable<InnoKeyValuePair<string, string, string>> {
        /// <summary>
        /// Ordinary components as added; entries are removed as their grouped copies are dequeued,
        /// so Length shrinks as work is handed out.
        /// </summary>
        private List<InnoKeyValuePair<string, string, string>> _componentQueue;
        private List<InnoKeyValuePair<string, string, string>> _distributionComponents;
        /// <summary>
        /// Manufacturer path, in prefixed form, to its pending copies in insertion order; filled
        /// only by CreateEntriesManufacturerQueue.
        /// </summary>
        private Dictionary<string, List<InnoKeyValuePair<string, string, string>>> _manufacturerQueue;
        /// <summary>
        /// Manufacturers already opened; the parameterless Dequeue skips them. A name can appear
        /// more than once.
        /// </summary>
        private List<string> _usedManufacturers;
			
        public Installables() {
            _componentQueue = new List<InnoKeyValuePair<string, string, string>>();
            _manufacturerQueue = new Dictionary<string, List<InnoKeyValuePair<string, string, string>>>();

            _usedManufacturers = new List<string>();
            _distributionComponents = new List<InnoKeyValuePair<string, string, string>>();
            // Runs on empty lists here and adds nothing; the grouping that matters is the call
            // made after deserialization.
            CreateEntriesManufacturerQueue();
        }

        public int Length() {
            return _componentQueue.Count + GetDistributionComponentCount();
        }

        public int GetDistributionComponentCount(){
            return _distributionComponents.Count;
        }

        public int ManufacturerCount() {
            // One less than the key count, e.g. 3 manufacturer keys give 2; an empty queue gives
            // -1.
            var manuCount = _manufacturerQueue.Count -1; // distribution component;
            return manuCount;
        }

        /// <summary>
        /// XmlSerializer adds items of an IEnumerable type through a public Add method, so
        /// deserialized entries arrive here.
        /// </summary>
        public void Add(InnoKeyValuePair<string, string, string> kvp) {
            Enqueue(kvp);
        }

        public void Enqueue(InnoKeyValuePair<string, string, string> kvp) {
            // The flag picks the list once, at insertion; changing it later does not move the
            // item.
            if (kvp.IsDistributionComponent){
                _distributionComponents.Add(kvp);
            }else{
                _componentQueue.Add(kvp);
            }
        }

        [Obsolete]
        public void Enqueue(string key, string value, string manufacturerDisplayName) {
            var kvp = new InnoKeyValuePair<string, string, string>();
            kvp.Component = key;
            kvp.Manufacturer = value;
            kvp.ManufacturerDisplayName = manufacturerDisplayName;

            Enqueue(kvp);
        }

        public InnoKeyValuePair<string, string, string> Dequeue() {
            var nextManufacturer = GetNextUnusedManufacturer();
            var returnValue = Dequeue(nextManufacturer);
            return returnValue;
        }

        public InnoKeyValuePair<string, string, string> Dequeue(string manufacturer) {
            InnoKeyValuePair<string, string, string> returnKvp = null;
            List<InnoKeyValuePair<string, string, string>> val;
            // An unknown manufacturer leaves val null, and null is returned with no side effects.
            _manufacturerQueue.TryGetValue(manufacturer, out val);
            if (val != null) {
                if (val.Count > 0) {
                    // Marks the manufacturer as opened even on a follow-up call, so the
                    // parameterless Dequeue never picks it again.
                    _usedManufacturers.Add(manufacturer);
                    returnKvp = val[0];
                    val.RemoveAt(0);
                    // The grouped copy may carry the \\?\ prefix while the original does not, so
                    // the match accepts either form; the other fields must be equal.
                    _componentQueue.Remove(_componentQueue.Find(c => c.Component == returnKvp.Component && c.ManufacturerDisplayName == returnKvp.ManufacturerDisplayName && c.IsDistributionComponent == returnKvp.IsDistributionComponent && (c.Manufacturer == returnKvp.Manufacturer || "\\\\?\\" + c.Manufacturer == returnKvp.Manufacturer)));
                }else{
                    // An exhausted manufacturer is dropped on the next request, which returns
                    // null; this also lowers the key count GetNextUnusedManufacturer compares
                    // against.
                    _manufacturerQueue.Remove(manufacturer);
                }
            }
            return returnKvp;
        }

        /// <summary>
        /// Groups every ordinary component under its prefixed manufacturer path, then rewrites
        /// distribution components the same way. Each call appends fresh copies to existing lists,
        /// so it belongs once after the collection is filled; e.g. two components of "C:\A" yield
        /// key "\\?\C:\A" holding two copies.
        /// </summary>
        public void CreateEntriesManufacturerQueue() {
            foreach (var tempKVP in _componentQueue) {
                var manufacturer = AddMissingLongPathPrefix(tempKVP);
                var returnKvp = CopyTempKVPWithLongKVP(tempKVP);
                
                List<InnoKeyValuePair<string, string, string>> val;
                _manufacturerQueue.TryGetValue(manufacturer, out val);
                if (val == null) {
                    val = new List<InnoKeyValuePair<string, string, string>>();
                    val.Add(returnKvp);
                    _manufacturerQueue.Add(manufacturer, val);
                }else{
                    val.Add(returnKvp);
                }
            }
            CreateLongPathDistributionComponents();
        }

        /// <summary>
        /// Replaces each distribution component with a copy that has the long-path prefix where it
        /// applies.
        /// </summary>
        private void CreateLongPathDistributionComponents(){
            var newDistComponents = new List<InnoKeyValuePair<string, string, string>>();
            foreach (var tempKVP in _distributionComponents) {
                var returnKvP = CopyTempKVPWithLongKVP(tempKVP);
                newDistComponents.Add(returnKvP);
            }
            _distributionComponents.Clear();
            _distributionComponents.AddRange(newDistComponents);
        }
        /// <summary>
        /// Copies Component, display name and flag, but not Position. The prefix is added only to a
        /// non-UNC path lacking it: "C:\A" becomes "\\?\C:\A", while "\\srv\share" stays as is.
        /// </summary>
        private InnoKeyValuePair<string, string, string> CopyTempKVPWithLongKVP(InnoKeyValuePair<string, string, string> tempKVP) {
            var returnKvp = new InnoKeyValuePair<string, string, string>();
            returnKvp.Component = tempKVP.Component;
            // new Uri throws on a relative path, so Manufacturer must be absolute.
            var isLongPath = !new Uri(tempKVP.Manufacturer).IsUnc;
            if (!tempKVP.Manufacturer.StartsWith("\\\\?\\") && isLongPath != false) {
                returnKvp.Manufacturer = "\\\\?\\" + tempKVP.Manufacturer;
            } else {
                returnKvp.Manufacturer = tempKVP.Manufacturer;
            }
            returnKvp.IsDistributionComponent = tempKVP.IsDistributionComponent;
            returnKvp.ManufacturerDisplayName = tempKVP.ManufacturerDisplayName;
            return returnKvp;
        }

        /// <summary>
        /// Same prefix rule as CopyTempKVPWithLongKVP, returning only the key string.
        /// </summary>
        private static string AddMissingLongPathPrefix(InnoKeyValuePair<string, string, string> tempKVP) {
            var isLongPath = !new Uri(tempKVP.Manufacturer).IsUnc;
            var returnString = tempKVP.Manufacturer;
            if(!returnString.StartsWith("\\\\?\\")){
                if(isLongPath){
                    returnString = "\\\\?\\" + returnString;
                }
            }
            return returnString;
        }

        /// <summary>
        /// Walks keys in dictionary order and returns the first not yet used, skipping a
        /// manufacturer that holds distribution components while fewer of those remain than there
        /// are manufacturer keys; an empty name comes back when none fits.
        /// </summary>
        private string GetNextUnusedManufacturer() {
            var value = "";

            foreach (var key in _manufacturerQueue.Keys) {
                ZipEx.WriteLog("HasDistributionComponent: " + HasDistributionComponent(key) + " RemainingDistributionComponents: " + CountRemainingDistributionComponent() + " < ManufacturerQueueCount: " + _manufacturerQueue.Count);
                if (HasDistributionComponent(key) && (CountRemainingDistributionComponent() < _manufacturerQueue.Count)) {
                    ZipEx.WriteLog("Distribution Component overstepped");
                    continue;
                    
                }
                
                if (_usedManufacturers.Contains(key)) {
                    ZipEx.WriteLog("GetNextUnusedManufacturer: -> Current manufacturer " + key + " is in use");
                }
                else {
                    ZipEx.WriteLog("Component " + key + " is next");
                    value = key;
                    break;
                }
            }
            return value;
        }

        internal bool HasDistributionComponent(string manufacturer) {
            List<InnoKeyValuePair<string, string, string>> container;
            if (_manufacturerQueue.TryGetValue(manufacturer, out container)){
                foreach (var singleComponent in container) {
                    if (singleComponent.IsDistributionComponent)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts flagged items inside the manufacturer lists, not the separate
        /// _distributionComponents list.
        /// </summary>
        internal int CountRemainingDistributionComponent(){
            var count = 0;
            foreach (var value in _manufacturerQueue.Values) {
                foreach (var kvp in value) {
                    if(kvp.IsDistributionComponent){
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// First in, first out; null once the list is empty.
        /// </summary>
        public InnoKeyValuePair<string, string, string> DequeueDistributionComponent() {
            InnoKeyValuePair<string, string, string> returnKvp = null;
            if (_distributionComponents.Count > 0) {
                returnKvp = _distributionComponents[0];
                ZipEx.WriteLog("dequeue distributionComponent: " + returnKvp.Manufacturer + " displayName: " + returnKvp.ManufacturerDisplayName + " isDistributionComp?:" + returnKvp.IsDistributionComponent);
                _distributionComponents.RemoveAt(0);
            }
            return returnKvp;
        }

        /// <summary>
        /// Enumeration covers only ordinary components not yet dequeued, so anything walking the
        /// collection, XmlSerializer included, sees neither distribution components nor handed-out
        /// items.
        /// </summary>
        public IEnumerator<InnoKeyValuePair<string, string, string>> GetEnumerator() {
            return _componentQueue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        IEnumerator<InnoKeyValuePair<string, string, string>> IEnumerable<InnoKeyValuePair<string, string, string>>.
            GetEnumerator() {
                return _componentQueue.GetEnumerator();
        }

    }
}
