/*
 * Loads delivery-time tables for countries, programs, manufacturers and parameters from a web
 * service, holds them in a model, applies edits raised by view controls, and sends the tables
 * back. A view event sets the model's CurrentManufacturer and calls a Load method. That method
 * goes through GetDatabaseTable, which calls the service and passes the XML reply to FillList,
 * which turns it into a typed list that is then stored on the model. Edit handlers read a model
 * list, replace or flag a row, and write the list back. Save methods pass a model list to
 * SetDatabaseTable, which serializes it, compresses it, sends it and reads back a boolean reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LORDELIX.Opus.DeliveryTimeObjects;

namespace LORDELIX.Opus.DeliveryTimeSettings
{
    /// <summary>
    /// Holds the service client, the user identity sent with every call, and the model that all
    /// load, edit and save methods read and write; Dispose must be called to detach the view
    /// handlers it attaches.
    /// </summary>
    public class DeliverytimeController : IDisposable
    {
        #region Class-Members

        //Webservice
        private Nucleus.WebService.Service _webService;

        //User Identification
        private string _userIdentity;
        private int    _userId;

        //Model
        private DeliverytimeModel _model;

        #endregion

        #region Controller

        //Constructor
        public DeliverytimeController(string serviceUrl, string serviceName, string userIdentity, int userId, int languageIndex, Hashtable loadedTexts, WebProxy proxy, int iTimeout)
        {
            // The model is fetched first because every handler subscribed below writes into it.
            _model = DeliverytimeModel.Instanz();
            
            // Initialize must run before any CallService, so the client is set up here, before any
            // event can trigger a load.
            _webService = new Nucleus.WebService.Service(proxy, iTimeout);
            _webService.Initialize(serviceUrl, serviceName);
            _userIdentity = userIdentity;
            _userId = userId;

            //Abonniert die Events des Views
            tabControls.ucManufacturerTimes.ManufacturerChange += tabControls_ucManufacturerTimes_ManufacturerChange;
            // Each tab raises its own ManufacturerChange, and each handler sets the same
            // CurrentManufacturer but reloads only the table that tab shows.
            tabControls.ucCountryTimes.ManufacturerChange      += tabControls_ucCountryTimes_ManufacturerChange;
   
            tabControls.ucCountryTimes.CountryChange           += ChangeCountryTable;

            tabControls.ucParameterTimes.ManufacturerChange    += tabControls_ucParameterTimes_ManufacturerChange;

            tabControls.ucManufacturerTimes.ProgramChange      += ChangeProgramTable;
            tabControls.ucManufacturerTimes.ManufacturerTimeChange += ChangeManufacturerTable;

            tabControls.ucParameterTimes.ParameterChange       += ChangeParameterTable;

            tabControls.ucParameterTimes.ParameterRemove       += RemoveParameter;
            // Every subscription here has a matching removal in Dispose, and the two lists must be
            // kept in step, or the view keeps calling into a disposed controller.
            tabControls.ucManufacturerTimes.ProgramTimeRemove  += RemoveProgram;
        }

        //Hersteller ändern
        private void tabControls_ucParameterTimes_ManufacturerChange(int manuID)
        {
            // The manufacturer is set before loading because LoadParameter sends
            // CurrentManufacturer as its only request argument.
            _model.CurrentManufacturer = manuID;
            LoadParameter();
        }
        private void tabControls_ucCountryTimes_ManufacturerChange(int manuID)
        {
            _model.CurrentManufacturer = manuID;
            LoadCountrys();
        }
        private void tabControls_ucManufacturerTimes_ManufacturerChange(int manuID)
        {
            _model.CurrentManufacturer = manuID;
            LoadPrograms();
        }



        #region Datenbanktabellen laden

        /// <summary>
        /// Sends the current manufacturer ID as a string; if the service reports an error,
        /// ListCountryData keeps its previous contents.
        /// </summary>
        public void LoadCountrys()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.DTC_Countrys;
            string[] parameters = { _model.CurrentManufacturer.ToString() };
            GetDatabaseTable(reqType, parameters);
        }

        public void LoadPrograms()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.DTC_Programs;
            string[] parameters = { _model.CurrentManufacturer.ToString() };
            GetDatabaseTable(reqType, parameters);
        }

        /// <summary>
        /// Unlike the other loads, this takes its argument from the caller rather than from the
        /// model, and its result is merged into the Manufacturers dictionary.
        /// </summary>
        public void LoadManufacturers(string userID)
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.DTC_Manufacturer;
            string[] parameters               = { userID };
            GetDatabaseTable(reqType, parameters);
        }

        public void LoadParameter()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.DTC_Parameter;
            string[] parameters               = { _model.CurrentManufacturer.ToString() };
            GetDatabaseTable(reqType, parameters);
        }
        #endregion
       
        //Die Inhalte der XML-Strings werden in Objektlisten geschrieben
        private void FillList<T>(ref DeliveryTimeList<T> list, string sResponse) where T : IDeliveryTimeData
        {
            // The list is passed by ref because the deserializer builds a new instance that
            // replaces the caller's empty one; its runtime type picks the serializer, so the
            // caller must pass a non-null list.
            XmlSerializer    serializer;
            StringReader     sr;

            sr = new StringReader(sResponse);
            try
            {
                serializer = new XmlSerializer(list.GetType());
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // With DTDs prohibited, a reply containing one makes the reader throw an
                // XmlException instead of processing it, and the null resolver stops external
                // resources from being fetched.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(sr, readerSettings))
                {
                    list = (DeliveryTimeList<T>)serializer.Deserialize(reader);
                }
            }
            finally
            {
                // The reader is disposed even when deserialization throws; the exception then
                // passes through GetDatabaseTable to the Load method's caller, since neither
                // catches it.
                if (sr != null) { sr.Dispose(); }
            }
        }

        //Parameter für das Model laden und danach Model-Funktion aufrufen
        private void GetDatabaseTable(Nucleus.Core.Request.Type reqType, string[] parameters)
        {
            // The initial value is always replaced by the out argument of CallService.
            Exception exThrown   = new Exception();
            string        serializedEvidence = _webService.CallService(_userIdentity, Nucleus.WebService.ServiceMethods.Request, Nucleus.Core.Request.MainType.DeliveryTimeConfiguration, reqType, out exThrown, parameters);

            // Only a non-null exception with a non-empty message counts as failure; the message
            // goes to the console and no model list is touched.
            if ((exThrown != null) && (exThrown.Message.Length > 0))
            //Fehlerbehandlung
            {
                Console.WriteLine(exThrown.Message);
                return;
            }


            //Wenn Anfrage erfolgreich, dann wird die Tabelle im Modell gesetzt.
            switch (reqType)
            {
                // Each case deserializes into a fresh list of the matching element type and
                // assigns it to the model, so the request type and the list type must stay paired.
                case Nucleus.Core.Request.Type.DTC_Countrys:
                    DeliveryTimeList<CountryData> listCountryData = new DeliveryTimeList<CountryData>();
                    FillList<CountryData>(ref listCountryData, serializedEvidence);
                    _model.ListCountryData = listCountryData;
                    break;

                case Nucleus.Core.Request.Type.DTC_Programs:
                    DeliveryTimeList<ProgramData> listProgramData = new DeliveryTimeList<ProgramData>();
                    FillList<ProgramData>(ref listProgramData, serializedEvidence);
                    _model.ListProgramData = listProgramData;
                    break;

                case Nucleus.Core.Request.Type.DTC_Manufacturer:
                    DeliveryTimeList<ManufacturerData> listManufacturerData = new DeliveryTimeList<ManufacturerData>();
                    FillList<ManufacturerData>(ref listManufacturerData, serializedEvidence);
                    _model.ListManufacturerData = listManufacturerData;

                    Dictionary<int, string> manus = _model.Manufacturers;

                    // Merges by ID: entries already in the dictionary with the same ID are
                    // replaced, and all others are kept. For example, {1:"A", 2:"B"} plus a reply
                    // with 2:"C" and 3:"D" gives {1:"A", 2:"C", 3:"D"}. Removing before Add avoids
                    // the ArgumentException that Add throws on a duplicate key, so if the reply
                    // repeats an ID, the later entry wins.
                    foreach (ManufacturerData md in _model.ListManufacturerData.List)
                    {
                        if (manus.ContainsKey(md.ID))
                        {
                            manus.Remove(md.ID);
                        }

                        manus.Add(md.ID, md.ManufacturerName);
                    }

                    _model.Manufacturers = manus;
                    break;

                case Nucleus.Core.Request.Type.DTC_Parameter:
                    DeliveryTimeList<ParameterData> listParameterData = new DeliveryTimeList<ParameterData>();
                    FillList<ParameterData>(ref listParameterData, serializedEvidence);
                    _model.ListParameterData = listParameterData;
                    break;
            }
        }
        #region Neu hinzugefügte Datensätze

        /// <summary>
        /// A new row gets ID 0 and its last constructor flag set to true; the edit methods below
        /// treat ID 0 as a row the database has not stored yet. It is appended under the current
        /// manufacturer.
        /// </summary>
        public void AddProgram(string program, int time, int type)
        {
            DeliveryTimeList<ProgramData> programs = _model.ListProgramData;
            int manu = _model.CurrentManufacturer;

            ProgramData data = new ProgramData(0, program, manu, time, type, true);

            programs.Add(data);

            _model.ListProgramData = programs;
        }

        public void AddParameter(string program, int time, int type, string key, string parameter)
        {
            DeliveryTimeList<ParameterData> parameters = _model.ListParameterData;
            int manu = _model.CurrentManufacturer;

            // The constructor takes parameter before key, while this method receives key before
            // parameter, so the arguments are swapped here on purpose.
            ParameterData data = new ParameterData(0, program, manu, time, type, parameter, key, true);

            parameters.Add(data);

            _model.ListParameterData = parameters;
        }

        #endregion

        #region Eintrag ändern
        /// <summary>
        /// The row index selects from List, so an index outside the list throws. The stored ID is
        /// kept. Row 2 with ID 15 becomes a new object with ID 15, its new flag false and
        /// ChangedAfterInit true. A row with ID 0 stays marked new and is not flagged as changed.
        /// </summary>
        private void ChangeProgramTable(int row, string program, int time, int type)
        {
            DeliveryTimeList<ProgramData> programs = _model.ListProgramData;
            int id    = programs.List[row].ID;
            int manu  = _model.CurrentManufacturer;

            ProgramData data = new ProgramData(id, program, manu, time, type, id == 0);
            if (id != 0)
            {
                data.ChangedAfterInit = true;
            }

            programs.UpdateRow(row, data);

            _model.ListProgramData = programs;
        }

        /// <summary>
        /// Same pattern as the program table, but the row's Guid is also copied into the
        /// replacement, and the new or changed state is set through properties rather than the
        /// constructor.
        /// </summary>
        public void ChangeCountryTable(int row, string country, int time, int type)
        {
            DeliveryTimeList<CountryData> countrys = _model.ListCountryData;
            int manu       = _model.CurrentManufacturer;
            int id         = countrys.List[row].ID;
            int guid       = countrys.List[row].Guid;

            CountryData data = new CountryData(id, guid, country, manu, time, type);

            //Variable für den View
            if (id == 0)
            {
                data.IsNew = true;
            }
            else
            {
                data.ChangedAfterInit = true;
            }

            countrys.UpdateRow(row, data);

            _model.ListCountryData = countrys;
        }

        /// <summary>
        /// Here parameter and key arrive in the same order the constructor takes them, unlike
        /// AddParameter.
        /// </summary>
        public void ChangeParameterTable(int row, string prog, int time, int type, string parameter, string key)
        {
            DeliveryTimeList<ParameterData> parameters = _model.ListParameterData;
            int manu       = _model.CurrentManufacturer;
            int id         = parameters.List[row].ID;

            ParameterData data = new ParameterData(id, prog, manu, time, type, parameter, key, id == 0);
            if (id != 0)
            {
                data.ChangedAfterInit = true;
            }

            parameters.UpdateRow(row, data);

            _model.ListParameterData = parameters;
        }

        /// <summary>
        /// Finds the first manufacturer whose ID equals CurrentManufacturer while counting its
        /// position. With IDs [4, 7, 9] and current manufacturer 7, row becomes 1. The found object
        /// itself is changed and passed to UpdateRow; the model's list property is not reassigned.
        /// </summary>
        public void ChangeManufacturerTable(int time, int type)
        {
            DeliveryTimeList<ManufacturerData> manufacturers = _model.ListManufacturerData;

            ManufacturerData data = null;

            int manu = _model.CurrentManufacturer;
            int row = 0;

            //Finde zu ändernde Zeile
            foreach (ManufacturerData md in manufacturers.List)
            {
                if (md.ID.Equals(manu))
                {
                    data = md;
                    break;
                }

                row++;
            }


            data.Type_DeliveryTime = type;
            data.DeliveryTime = time;

            manufacturers.UpdateRow(row, data);
        }

        #endregion

        #region Einträge entfernen

        /// <summary>
        /// The row is only flagged ToDelete and stays in the list, so later row indexes used by the
        /// view do not shift. A row index at or past Count is ignored.
        /// </summary>
        public void RemoveProgram(int row)
        {
            if(_model.ListProgramData.GetList().Count>row)
            {
                ProgramData data = _model.ListProgramData.GetList()[row] as ProgramData;
                data.ToDelete = true;
            }
        }
        

        public void RemoveParameter(int row)
        {
            if (_model.ListParameterData.GetList().Count>row)
            {
                ParameterData data = _model.ListParameterData.GetList()[row] as ParameterData;
                data.ToDelete = true;   
            }
        }
        #endregion
        
        #region Speichern in die Datenbank

        /// <summary>
        /// Returns true only when the service reply parses as a serialized true.
        /// </summary>
        public bool SaveCountrys()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.Set_DTC_Countrys;
            IDeliveryTimeObject     parameter = _model.ListCountryData;
            
            return SetDatabaseTable(reqType, parameter);
        }

        public bool SavePrograms()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.Set_DTC_Programs;
            IDeliveryTimeObject     parameter = _model.ListProgramData;

            return SetDatabaseTable(reqType, parameter);
        }

        public bool SaveManufacturers()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.Set_DTC_Manufacturer;
            IDeliveryTimeObject       parameter = _model.ListManufacturerData;

            return SetDatabaseTable(reqType, parameter);
        }

        public bool SaveParameter()
        {
            Nucleus.Core.Request.Type reqType = Nucleus.Core.Request.Type.Set_DTC_Parameter;
            IDeliveryTimeObject       parameter = _model.ListParameterData;

            return SetDatabaseTable(reqType, parameter);
        }

        private bool SetDatabaseTable(Nucleus.Core.Request.Type reqType, IDeliveryTimeObject parameter)
        {
            //Flag für das Senden setzen
            parameter.SendingMode = true;
            // SendingMode is set before serialization and cleared after the reply is read, so it
            // is only true while the list is being sent.
            string serialized = "";

            //Serialize parameterObject
            XmlSerializer serializer = new XmlSerializer(parameter.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-16 little-endian without a byte order mark; indentation is off to keep the
            // string compact before compression.
            settings.Encoding = new UnicodeEncoding(false, false);
            settings.Indent = false;
            settings.OmitXmlDeclaration = false;

            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    // The XmlWriter is disposed before ToString so that all buffered output has
                    // been flushed into the StringWriter.
                    serializer.Serialize(xmlWriter, parameter);
                }

                serialized = textWriter.ToString();
            }

            //Zip het
            string compressed = Nucleus.Coding.Compress.CompressData(serialized);

            // The whole compressed table travels as the single request argument.
            string[] args = { compressed };

            Exception   exThrown = new Exception();
            string      serializedEvidence = _webService.CallService(_userIdentity, Nucleus.WebService.ServiceMethods.Request, Nucleus.Core.Request.MainType.DeliveryTimeConfiguration, reqType, out exThrown, args);

            // The reply alone decides the result: a null reply or text that does not deserialize
            // as a bool lands in the catch and yields false, and exThrown is not inspected.
            bool returns = false;

            try
            {
                XmlReaderSettings settings2 = new XmlReaderSettings();

                // The serializer variable is reused, now typed for the boolean reply.
                serializer = new XmlSerializer(typeof(bool));

                using (StringReader sr = new StringReader(serializedEvidence))
                {
                    using (XmlReader rd = XmlReader.Create(sr, settings2))
                    {
                        returns = Convert.ToBoolean(serializer.Deserialize(rd));
                    }
                }

            }
            catch
            {
                returns = false;
            }

            parameter.SendingMode = false;
            return returns;
        }

        #endregion

        /// <summary>
        /// Builds the program list from the subdirectory names of the given folder. The last
        /// backslash-separated segment is the name, and only names of exactly four characters other
        /// than ".svn" are kept. For "..\AB12", "..\.svn" and "..\Tools", only AB12 becomes a row,
        /// with ID 0, time 0, type 1 and the new flag set. Any programs already in the model are
        /// replaced.
        /// </summary>
        public void InitializePrograms(string tManufacturerDir)
        {
            DeliveryTimeList<ProgramData> programsTable = new DeliveryTimeList<ProgramData>();

            string[] directories = Directory.GetDirectories(tManufacturerDir);

            foreach (string dir in directories)
            {
                string[] splitted = dir.Split(new char[] { '\\' });

                string program = splitted[splitted.Length - 1];

                //Hack, weil es im SVN-Verzeichnis ein 4 Zeichen langes Verzeichnis gibt
                if (program.Length == 4 && !program.Equals(".svn"))
                {
                    int manu = _model.CurrentManufacturer;

                    ProgramData data = new ProgramData(0, program, manu, 0, 1, true);

                    programsTable.Add(data);
                }
            }

            _model.ListProgramData = programsTable;
        }

        #region IDisposable-Pattern

        /// <summary>
        /// The model is disposed and all references are cleared before the handlers are detached,
        /// so the controller cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            _model.Dispose();

            _webService = null;
            _userIdentity = null;
            _userId = 0;
            _model = null;

            tabControls.ucManufacturerTimes.ManufacturerChange -= tabControls_ucManufacturerTimes_ManufacturerChange;
            tabControls.ucCountryTimes.ManufacturerChange      -= tabControls_ucCountryTimes_ManufacturerChange;
   
            tabControls.ucCountryTimes.CountryChange           -= ChangeCountryTable;

            tabControls.ucParameterTimes.ManufacturerChange    -= tabControls_ucParameterTimes_ManufacturerChange;

            tabControls.ucManufacturerTimes.ProgramChange      -= ChangeProgramTable;
            tabControls.ucManufacturerTimes.ManufacturerTimeChange -= ChangeManufacturerTable;

            tabControls.ucParameterTimes.ParameterChange       -= ChangeParameterTable;

            tabControls.ucParameterTimes.ParameterRemove       -= RemoveParameter;
            tabControls.ucManufacturerTimes.ProgramTimeRemove  -= RemoveProgram;
 
        }

        #endregion
    }

    #endregion
}
