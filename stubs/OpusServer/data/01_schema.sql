-- Opus server stand-in: the tables behind the clients' requests (shared/gaps/server.md §3).
create table tbCountry (guid integer primary key, land text, kuerzel text);
create table tbLanguage (guid integer primary key, kuerzel text, name text);
create table tbLanguageText ([key] text primary key, lng_1 text, lng_2 text);
create table tbContact (guid integer primary key, onlinename text, password text, mail text, newPasswordId text,
  anrede text, vorname text, nachname text, kurzzeichen text, firma text, firma_alter text, strasse_haus text, plz text, ort text,
  country integer, telefon text, language integer, manufacturer integer, downloadWeltanixHomeVersion integer default 0,
  newsletter integer default 0, disableDownload integer default 0, enableFurnview integer default 0);
create table tbRights (contact integer, rightName text);
create table tbCustomerDelivery (kdnr_dh integer primary key, fpclient integer, adress integer, k_rechnung integer, k_admin integer,
  k_anwendung integer, k_installation integer, alternativeDistribution integer default 0, adm integer default 0, pm2009 integer,
  license integer default 0, licenseStart text, licenseEnd text);
create table tbDeliveryContacts (cdID integer, contactID integer);
create table tbCustomerDelivery_Manufacturer (customerdelivery integer, manufacturer integer);
create table tbManufacturer_Kdnr_Dealer (customer integer, kdnr text, manufacturer integer);
create table tbCustomerDistribution (customer integer, dstrang integer);
create table tbCustomerAdditional (customer integer, filename text);
create table tbContact_Info (guid integer primary key autoincrement, contact integer, date_gen datetime, text_short text, text_long text);
create table tbTickets (guid integer primary key autoincrement, kind text, ident text, kdnr integer, contact integer, text text, date_gen datetime);
create table tbSessions (uid text primary key, contact integer, kdnr integer, spwd text, alive datetime, action text);
create table tbDistributionsstrang (guid integer primary key, name text, [global] integer default 0, alternativeDistribution integer, endcustomer integer default 0);
create table tbDistributionversion (guid integer primary key, dstrang integer, hv integer, nv integer, rv integer, is_freed integer, vs text);
create table tbManufacturer (guid integer primary key, name text, key_intern text, directory text, [global] integer default 0);
create table tbVersionsstrang (guid integer primary key, manufacturer integer, name text);
create table tbVersion (guid integer primary key, versionsstrang integer, name text, hv integer, nv integer, rv integer);
create table tbDistribution_Versionsstrang (dversion integer, vstrang integer, version integer);
create table tbComponents (guid integer primary key, type integer, name text);
create table tbConfiguration (guid integer primary key, manufacturer integer, name text, descr text);
create table tbVersion_Component (version integer, component integer, name text, inherit integer default 0, compid text, configuration integer, logiccomp text);
create table tbDistribution_Component (dstrang integer, dversion integer, component integer, name text, compid text);
create table tbComponentFiles (compid text, filename text, crc text, size integer, type integer, manufacturer int, key_intern text, directory text);
create table tbDistribution_Registry (dstrang integer, regName text, regValue text);
create table tbSetupKeys (dstrang integer, [key] text, keyValue text, setup integer, dht integer);
create table tbVarField (customer integer, manufacturer integer, varfield text);
create table tbManufacturerDependency (manufacturer integer, dependsOn integer);
create table tbSettings_Dialogs (guid integer primary key, name text);
create table tbSettings_Keys (guid integer primary key, [key] text);
create table tbSettings_Dialog_Keys (guid integer primary key, dialogId integer, keyId integer, dataType integer);
create table tbSettings_Values (dialogKeyId integer, userId integer, value text);
create table tbPrintTemplates (guid integer primary key, dir text, name text);
create table tbPrintJobs (guid integer primary key autoincrement, template text, printType text, contact integer, customer integer, stateIdent text, date_gen datetime);
create table tbDirectoryRights (contact integer, name text, directory text, [read] integer, [write] integer);
create table tbDeliveryTime_Manufacturer (manu integer primary key, deliverytime integer, type integer);
create table tbDeliveryTime_Country (id integer primary key autoincrement, guid integer, land text, manufacturer_id integer, deliverytime integer, type integer);
create table tbDeliveryTime_Program (id integer primary key autoincrement, program text, manufacturer_id integer, deliverytime integer, type integer);
create table tbDeliveryTime_Parameter (id integer primary key autoincrement, program text, manufacturer integer, parameter text, [key] text, deliverytime integer, type integer);
create table tbServerShutdown (guid integer primary key autoincrement, shutdown datetime, textKey text);
create table tbPaymentDue (customer integer, ident text);
