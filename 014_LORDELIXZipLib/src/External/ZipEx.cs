/*
 * Unpacks a set of components described in XML on background threads and lets an external caller
 * poll progress, status text and error codes through static methods. UnpackComponents sizes a
 * semaphore to the processor core count and starts CreateThreads, which deserializes an
 * Installables list and starts one UnzipWorker thread per free slot, never two at once for the
 * same manufacturer. Worker events feed the shared _progresses table and the finished counter and
 * hand back their slot; GetProgress reduces the table to one percentage or an error code.
 * Distribution components run last, one at a time, and WriteLog records each step in a file in the
 * temp folder.
 */
using System;
using System.Collections;
using System.Management;
using System.Xml.Serialization;
using LORDELIX.ZipLib.General;
using LORDELIX.IO;
using File = LORDELIX.IO.File;
using Path = LORDELIX.IO.Path;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LORDELIX.ZipLib.External {
    [Serializable]
    public class ZipEx {
        /// <summary>
        /// Counters are volatile for cross-thread reads; they are raised with Interlocked.Increment.
        /// </summary>
        private static volatile int _numComponents;
        /// <summary>
        /// Component id to (display name, highest percent seen). Created by UnpackComponents and
        /// used as the lock object by GetProgress, GetInformationEx and AddOrUpdate, so those must
        /// not run before it exists.
        /// </summary>
        private static volatile Dictionary<string, KeyValuePair<string, int>> _progresses;
        /// <summary>
        /// Limits concurrent workers: one slot per core in the first phase, then replaced by a
        /// single-slot semaphore for distribution components.
        /// </summary>
        private static Semaphore _semaphore;
        private Installables _installables;
        /// <summary>
        /// Follow-up items of manufacturers whose previous item finished; preferred over opening a
        /// new manufacturer.
        /// </summary>
        private Queue<InnoKeyValuePair<string, string, string>> _componentQueue;
        /// <summary>
        /// Guards _componentQueue and _installables, whose lists are unsynchronized, between the
        /// scheduling loop and the finish handlers.
        /// </summary>
        private readonly object _queueLock = new object();
        /// <summary>
        /// Status text rebuilt by each GetProgress call; null until the first one.
        /// </summary>
        private static StringBuilder _setupInformation;
        private static volatile int _finishedComponents;
        /// <summary>
        /// Any value other than ZipOK makes GetProgress return this code once the finished count
        /// catches up.
        /// </summary>
        private static errorCodes _setupError = errorCodes.ZipOK;
        private static int i_coresCount = 0;
        /// <summary>
        /// Files loaded by the assembly resolver; read only for its log output.
        /// </summary>
        private static List<string> m_loadedFiles = new List<string>();

        public static errorCodes SetupError
        {
            get { return _setupError; }
            set { _setupError = value; }
        }

        /// <summary>
        /// Each instance adds one more handler to the AppDomain event; a failure is only logged.
        /// </summary>
        public ZipEx() {
            try {
                AppDomain.CurrentDomain.AssemblyResolve 
                    += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
            catch (Exception ex)
            {
                WriteLog(ex.ToString());
            }
        }

        /// <summary>
        /// Resolves a failed assembly load from the simple name before the first comma, e.g. "Foo,
        /// Culture=neutral" becomes "Foo.dll". A ziplib request returns this assembly; otherwise
        /// the working directory and then this assembly's folder are tried and the first existing
        /// file is loaded. No comma, no file or a FileLoadException yields null; other exceptions
        /// are rethrown, and the collected log is written in every case.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            var logger = new StringBuilder();
            try
            {
                Assembly returnAssembly = null;
                var index = args.Name.IndexOf(',');
                if (index > 0)
                {
                    logger.AppendLine("CurrentDomain_AssemblyResolve index is bigger 0");
                    var name = args.Name.Substring(0, index);
                    var dll = name + ".dll";
                    // ToLower makes the match case-insensitive, so "ZipLib" matches too.
                    if (dll.ToLower().Equals("ziplib.dll"))
                    {
                        logger.AppendLine("return ziplib.dll");
                        return System.Reflection.Assembly.GetExecutingAssembly();
                    }
                    var filenames = new List<string>
                    {
                        String.Format("{0}{1}{2}", Environment.CurrentDirectory,System.IO.Path.DirectorySeparatorChar, dll),
                        String.Format("{0}{1}{2}", AppPath,System.IO.Path.DirectorySeparatorChar, dll)
                    };

                    try
                    {
                        foreach (var filename in filenames)
                        {
                            logger.AppendLine("does " + filename + " exist?: " + m_loadedFiles.Contains(filename));
                            if (System.IO.File.Exists(filename))
                            {
                                logger.AppendLine("Yes does " + filename + " exists");
                                logger.AppendLine("Load it!");
                                returnAssembly = System.Reflection.Assembly.LoadFrom(filename);
                                m_loadedFiles.Add(filename);
                                break;
                            }
                        }
                    }
                    catch (System.IO.FileLoadException cantLoadE)
                    {
                        logger.AppendLine("Couldn't load the file");
                        logger.AppendLine(cantLoadE.Message);
                        logger.AppendLine(cantLoadE.StackTrace);
                    }
                }
                logger.AppendLine("return assembly");
                return returnAssembly;
            }
            catch (Exception exception)
            {
                logger.AppendLine(exception.Message);
                logger.AppendLine(exception.StackTrace);
                throw;
            }
            finally
            {
                WriteLog(logger.ToString());
            }
        }

        /// <summary>
        /// Returns at once after starting the scheduling thread; the caller then polls GetProgress.
        /// Cores are summed over every processor WMI reports, a failure there falls back to one,
        /// and mediaIniType "1" or "8" overrides the count.
        /// </summary>
        public static bool UnpackComponents(string xml, string mediaIniType) {
            try {
                foreach (ManagementObject item in new ManagementObjectSearcher("Select * from Win32_Processor").Get()) {
                    i_coresCount += Int32.Parse(item["NumberOfCores"].ToString());
            }
            }
            catch (Exception e) {
                i_coresCount = 1;
                WriteLog("Error: unexpected behavior during core count: " +e.ToString());
            }
            if (mediaIniType.Equals("1"))
            {
                i_coresCount = 1;
            }
            if (mediaIniType.Equals("8"))
            {
                i_coresCount = 8;
            }
            // Starts with no free slots, so CreateThreads blocks in WaitOne until _progresses is
            // created; the Release below then opens every slot at once. Example: 4 cores give
            // Semaphore(0, 4) followed by Release(4).
            _semaphore = new Semaphore(0, i_coresCount);
            var ze = new ZipEx();
            var packThreadStart = new ParameterizedThreadStart(ze.CreateThreads);
            var packThread = new Thread(packThreadStart);
            packThread.Start(xml);
             
			_progresses = new Dictionary<string, KeyValuePair<string, int>>();
			_semaphore.Release(i_coresCount);
			return true;
        }
		/// <summary>
		/// Int-returning wrapper that reports 0 whatever UnpackComponents returns.
		/// </summary>
		public static int UnpackComponentsEx(string xml, string mediaIniType) {
			UnpackComponents(xml, mediaIniType);
			return 0;
		}
        /// <summary>
        /// Sums the stored percentages and divides by _numComponents with integer division, so ids
        /// not yet reported count as 0: three components with entries 100 and 50 give 150 / 3 = 50.
        /// Once the finished count reaches the total, the result is 100, or the error code when
        /// _setupError is set; codes start at 1100, so callers can tell them from percentages. A
        /// FormatError run has both counters at 0 and returns 1104.
        /// </summary>
        public static int GetProgress() {
            var progress = 0;
            Monitor.Enter(_progresses);
            var localProgresses = _progresses;
            
            try
            {
                // Lists only entries below 100, as "name percent" lines, for GetInformationEx and
                // GetInformationInPtr.
                _setupInformation = new StringBuilder();
                foreach (var pair in localProgresses)
                {
                    progress += pair.Value.Value;
                    if (pair.Value.Value < 100)
                    {
                        var dispName = pair.Value.Key;
                        
                        _setupInformation.AppendLine(dispName + " " + pair.Value.Value);
                    }
                }
                // Entries present while _numComponents is still 0 make this divide by zero, which
                // lands in the catch and returns InternalError.
                if (localProgresses.Count > 0)
                {
                    progress /= _numComponents;
                }

                if (_finishedComponents >= _numComponents && (_numComponents > 0 || _setupError != errorCodes.ZipOK))
                {
                    WriteLog(String.Format("progress should be 100) found progress is:{0}", progress));

                    progress = 100;
                    WriteLog(String.Format("finishedComponents: {0} num Components: {1}", _finishedComponents, _numComponents));
                    if (_setupError != errorCodes.ZipOK)
                    {
                        progress = (int)(_setupError);
                    }
                }
            }
            catch (Exception e) {
                WriteLog(e.ToString());
                // The lock on _progresses is released before returning the error code.
                Monitor.Exit(_progresses);
                return Convert.ToInt32(errorCodes.InternalError);
            }
            Monitor.Exit(_progresses);
            return progress;
        }

		public static int GetProgressEx() {
			return GetProgress();
		}
        /// <summary>
        /// Copies the status text last built by GetProgress and returns how many characters went
        /// into strout. Text under 1000 characters is returned whole and length is ignored; longer
        /// text is cut to length characters. A length beyond the text, or no text yet, gives "" and
        /// 0.
        /// </summary>
        public static int GetInformationEx([MarshalAs(UnmanagedType.AnsiBStr)]out string strout, int length)
        {
            WriteLog("Start GetInformationEx");
            Monitor.Enter(_progresses);
            var longerLength = length;
            try
            {
                var toReturn = _setupInformation.ToString();
                if (toReturn.Length < 1000)
                {
                    longerLength = toReturn.Length;
                }
                strout = toReturn.Substring(0, longerLength);
            }
            catch (Exception e)
            {
                strout = "";
                longerLength = 0;
                WriteLog(e.ToString());
            }
            Monitor.Exit(_progresses);
            return longerLength;
        }
        /// <summary>
        /// Shows the wait cursor while the size is computed and restores it afterwards. The result
        /// is treated as bytes and cut to whole megabytes, e.g. 5,500,000 becomes 5; any failure is
        /// logged and returns 0.
        /// </summary>
        public static int GetInstallationStorageSizeInMB(String sourcePath, string selectedManuKeys) {
            var originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            long ziLength = 0;
            int size = 0;
            try {
                // Registers the resolver so the size calculation can find its dependencies even
                // when no ZipEx instance exists.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                ziLength = ZipSizeCalculator.GetSizeNeededForInstallation(sourcePath, selectedManuKeys);
                ziLength /= (1024 * 1024);
                size = Convert.ToInt32(ziLength);
            } catch (Exception e) {
                WriteLog(e.Message);
            }
            Cursor.Current = originalCursor;
            return size;
        }
        /// <summary>
        /// The ANSI copy is allocated with CoTaskMemAlloc, so the caller frees it with
        /// CoTaskMemFree; IntPtr.Zero comes back when no status text exists yet.
        /// </summary>
        public static void GetInformationInPtr(out IntPtr strout) {
            try {
                strout = Marshal.StringToCoTaskMemAnsi(_setupInformation.ToString());
            }
            catch {
                strout = IntPtr.Zero;
            }
        }
		
        /// <summary>
        /// Unpacks one component synchronously on the calling thread: the first item of the first
        /// eligible manufacturer. Empty or unreadable XML is only logged here; the exception that
        /// follows is caught and logged below.
        /// </summary>
        public static void UnpackZipEx(string xml) {
            WriteLog("Start UnpackZipEx");
            if (String.IsNullOrEmpty(xml))
            {
                WriteLog("Error: passed xml was empty");
            }
            var installXml = xml;
            try {
                var installables = XmlDeserializeFromString(installXml);
                if (installables == null)
                {
                    WriteLog("Error: Couldn't execute UnpackZipEx. xml string couldn't be deserialized");
                }

                var tempDecodeKvp = installables.Dequeue();
                var uzWorker = new UnzipWorker(tempDecodeKvp);
                uzWorker.UnzipArchive();
            }
            catch (Exception e) {
                WriteLog(e.ToString());
            }
        }

        public static void GetInstallationSizeEx() {
        }

        /// <summary>
        /// Scheduling loop on the background thread. Each pass waits for a free slot, then under
        /// _queueLock prefers a follow-up item from _componentQueue and otherwise opens a new
        /// manufacturer. A found item gets its own worker thread whose ThreadFinished hands the
        /// slot back; when nothing is available the slot is returned at once. The loop ends once
        /// every ordinary component has finished, and distribution components follow.
        /// </summary>
        private void CreateThreads(object xml) {
            WriteLog("Create threads");

            try {
                var toDeserialize = xml.ToString();
                WriteLog(toDeserialize);
                _installables = XmlDeserializeFromString(toDeserialize);
            } catch (Exception e) {
                WriteLog(e.ToString());
                // The counters below are both 0, so GetProgress reports this failure as
                // FormatError.
                _setupError = errorCodes.FormatError;
                _installables = null;
            }
            if (_installables == null) {
                WriteLog("Installables is null");
                _numComponents = 0;
                _finishedComponents = 0;
                return;
            }
            // Includes distribution components, so GetProgress reaches 100 only after those finish
            // too.
            _numComponents = _installables.Length();
            _finishedComponents = 0;
            WriteLog(String.Format("finished: {0} toInstall:{1}", _finishedComponents, _numComponents));

            _componentQueue = new Queue<InnoKeyValuePair<string, string, string>>();

            // Ordinary components only; this is the count the loop waits for.
            var toUnpacking = _numComponents - _installables.GetDistributionComponentCount();
            while (toUnpacking > _finishedComponents)
            {
                try {
                    _semaphore.WaitOne();
                    InnoKeyValuePair<string, string, string> tempDecodeKvp;
                    lock (_queueLock) {
                    
                    if(_componentQueue.Count > 0){
                        WriteLog("_componentQueue > 0");
                        tempDecodeKvp = _componentQueue.Dequeue();
                        if(tempDecodeKvp!=null){
                            WriteLog(String.Format("component:{0} was dequeued from components", tempDecodeKvp.Component));
                        }
                    }else{
                        WriteLog("_componentQueue == 0");
                        tempDecodeKvp = _installables.Dequeue();
                        
                        if(tempDecodeKvp!=null){
                            WriteLog(String.Format("component:{0} was dequeued from installables", tempDecodeKvp.Component));
                        }
                    }
                    }
                    // Example with 4 slots and manufacturers A (2 items) and B (1 item): A1 and B1
                    // start, later passes find nothing and return their slots, and A2 starts only
                    // after A1's finish handler has queued it.
                    if (tempDecodeKvp != null) {
                        WriteLog(String.Format("Start unzip", tempDecodeKvp.Component));
                        var uzWorker = new UnzipWorker(tempDecodeKvp);
                        uzWorker.ThreadFinished += uzWorker_ThreadFinished;
                        uzWorker.ProgressChange += uzWorker_ProgressChange;
                        var thread = new Thread(uzWorker.UnzipComponent);
                        thread.Start();
                    }
                    else {
                        _semaphore.Release();
                        WriteLog("kvp is null released semaphore. This behavior is expected");
                    }
                    // The pause keeps a pass that found nothing from spinning straight back onto
                    // the slot it just freed.
                    Thread.Sleep(500);
                }
                catch (Exception e) {
                    WriteLog(e.ToString());
                    _semaphore.Release();
                }
            }
            UnzipDistributionComponents();
        }

        private void UnzipDistributionComponents(){
            // A single slot makes distribution components run strictly one after another; WaitOne
            // below blocks until the current one's finish handler releases.
            _semaphore = new Semaphore(0, 1);
            while (_installables.GetDistributionComponentCount() > 0){
                try{
                    var tempDecodeKvp = _installables.DequeueDistributionComponent();
                    if(tempDecodeKvp!=null){
                        WriteLog(String.Format("Start unzip distribution components"));
                        var uzWorker = new UnzipWorker(tempDecodeKvp);
                        uzWorker.ThreadFinished += distributionComponent_ThreadFinished;
                        uzWorker.ProgressChange += uzWorker_ProgressChange;
                        var thread = new Thread(uzWorker.UnzipComponent);
                        thread.Start();
                    }else{
                        WriteLog(String.Format("Empty distributionComponent"));
                    }
                }catch (Exception e){
                    WriteLog("Error on ThreadComplete: " + e.Message);
                    _semaphore.Release();
                    throw;
                }
                _semaphore.WaitOne();
            }
        }

        /// <summary>
        /// Marks the id done, counts it and frees the single slot; unlike the ordinary handler it
        /// queues no follow-up item.
        /// </summary>
        private void distributionComponent_ThreadFinished(string id, string manufacturer, string visibleManufacturerName){
            try{
                if (!String.IsNullOrEmpty(id)){
                    AddOrUpdate(id, 100, visibleManufacturerName);
                    WriteLog(String.Format("Thread for {0} finished. The destination is:{1} and the to unpacking zip file is{2}", visibleManufacturerName, manufacturer, id));
                }else if (!String.IsNullOrEmpty(visibleManufacturerName)){
                    WriteLog("Warning: manufacturer without id was unpacked, visibleManufacturerName is: " + visibleManufacturerName);
                }else{
                    WriteLog("Warning: manufacturer without id and manufacturerName was unpacked");
                }
                Interlocked.Increment(ref _finishedComponents);
                _semaphore.Release();
            }catch (Exception e){
                WriteLog("Error on ThreadComplete: " + e.Message);
                throw;
            }
        }

        private void uzWorker_ProgressChange(int progress, string id, string visibleManufacturer)
        {
            AddOrUpdate(id, progress, visibleManufacturer);
        }

        /// <summary>
        /// Marks the id as 100, then pulls the same manufacturer's next item into _componentQueue
        /// so it runs after its predecessor. Counting and releasing come afterwards, so the loop
        /// sees the finish only once the follow-up is queued. The manufacturer string the worker
        /// reports serves as the lookup key.
        /// </summary>
        private void uzWorker_ThreadFinished(string id, string manufacturer, string visibleManufacturerName) {
            try {
                if (!String.IsNullOrEmpty(id)){
                    AddOrUpdate(id, 100, visibleManufacturerName);
                    WriteLog(String.Format("Thread for {0} finished. The destination is:{1} and the to unpacking zip file is{2}", visibleManufacturerName, manufacturer, id));
                }else if(!String.IsNullOrEmpty(visibleManufacturerName)){
                    WriteLog("Warning: manufacturer without id was unpacked, visibleManufacturerName is: " + visibleManufacturerName);
                }else{
                    WriteLog("Warning: manufacturer without id and manufacturerName was unpacked");
                }
                
                lock (_queueLock) {
                    var kvp = _installables.Dequeue(manufacturer);
                    if(kvp!=null){
                        _componentQueue.Enqueue(kvp);
                    }
                }
                Interlocked.Increment(ref _finishedComponents);
                _semaphore.Release();
            }
            catch (Exception e) {
                WriteLog("Error on ThreadComplete: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Keeps the highest percent per id: a stored 60 ignores a later 40 and is replaced by 100,
        /// and the display name changes only with a higher value. Empty ids are dropped.
        /// </summary>
        private static void AddOrUpdate(string key, int newValue, string visibleManufacturer) {
            if (String.IsNullOrEmpty(key)) {
                return;
            }
            var pair = new KeyValuePair<string, int>(visibleManufacturer, newValue);
            Monitor.Enter(_progresses);
            if (_progresses.ContainsKey(key)) {
                if (newValue > _progresses[key].Value) {
                    _progresses[key] = pair;
                }
            } else {
                _progresses.Add(key, pair);
            }
            Monitor.Exit(_progresses);
        }
        private static object _thisLock = new object();
        /// <summary>
        /// Appends a timestamped line to a log file in the temp folder; _thisLock serializes
        /// writers across threads, and any I/O error is swallowed so logging never throws.
        /// </summary>
        public static void WriteLog(string message) {
            try{
                lock (_thisLock){
                    var tempPath = System.IO.Path.GetTempPath();
                    var fullPath = String.Format("{0}{1}WeltanixSetup_Log_CSharp.log", tempPath,System.IO.Path.DirectorySeparatorChar);
                    using(var writer = new System.IO.StreamWriter(fullPath, true)){
                        writer.WriteLine(DateTime.Now + " :  " + message);
                        writer.Flush();
                    }
                }
            }catch(Exception){
                //Swallow
            }
        }
        /// <summary>
        /// Folder of the executing assembly's first module, the second probing location of the
        /// resolver.
        /// </summary>
        private static string AppPath
        {
            get
            {
                var modules = Assembly.GetExecutingAssembly().GetModules();
                var strPath = System.IO.Path.GetDirectoryName(modules[0].FullyQualifiedName);
                modules = null;
                return strPath;
            }
        }
        /// <summary>
        /// Codes start at 1100 so GetProgress can return them in the same int as percentages from 0
        /// to 100.
        /// </summary>
        [Serializable]
        public enum errorCodes
        {
            ZipCorruptError = 1100,
            AccesDeniedError = 1101,
            InternalError = 1102, UnknownError = 1103, FormatError = 1104, RightsError = 1105,
            ZipOK = 1106
        } ;

        /// <summary>
        /// Returns null for empty input and rethrows after logging any other failure. Grouping runs
        /// here because XmlSerializer fills Installables only through Add.
        /// </summary>
        public static Installables XmlDeserializeFromString(string objectData) {
            try {
                if (String.IsNullOrEmpty(objectData)) {
                    WriteLog("Error: Can't execute XmlDeserializeFromString. ObjectData is null or empty. ");
                    return null;
                }
                var definedType = typeof (Installables);
                var serializer = new XmlSerializer(definedType);
                Installables output;

                using (System.IO.TextReader reader = new System.IO.StringReader(objectData)) {
                    output = (Installables) serializer.Deserialize(reader);
                }

                output.CreateEntriesManufacturerQueue();
                return output;
            } catch (Exception e) {
                WriteLog("Error: Can't execute XmlDeserializeFromString. Exception: " + e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Serializes through the collection's enumerator, so only ordinary components not yet
        /// dequeued are written.
        /// </summary>
        public static string XmlSerializeToString(Installables objectInstance) {
            XmlSerializer serializer = new XmlSerializer(objectInstance.GetType());
            StringBuilder sb = new StringBuilder();

            using (System.IO.TextWriter writer = new System.IO.StringWriter(sb)) {
                serializer.Serialize(writer, objectInstance);
            }
            return sb.ToString();
        }
    }
}
