-- Seed rows: a few dealers, users (password = upper-case SHA-512 hex as the client computes it), texts,
-- distributions, versions, manufacturers, components, registry values, setup keys, settings, templates, rights.
insert into tbCountry values (1, 'Deutschland', 'DE'), (2, 'Oesterreich', 'AT');
insert into tbLanguage values (1, 'EN', 'English'), (2, 'DE', 'Deutsch');
insert into tbLanguageText values
 ('LogOnError', 'Sign-in failed', 'Anmeldung fehlgeschlagen'),
 ('AccessDenied', 'Access denied', 'Zugriff verweigert'),
 ('ParameterError', 'Wrong parameters', 'Falsche Parameter'),
 ('MethodNotImplemented', 'Not available', 'Nicht verfuegbar'),
 ('Err116', 'The download failed', 'Der Download ist fehlgeschlagen'),
 ('customerstandardlicense_t', 'Standard license', 'Standard-Lizenz'),
 ('customerhomelicense_t', 'Home license', 'Home-Lizenz'),
 ('fpu_mailsubject_passreset', 'Password reset', 'Passwort zuruecksetzen'),
 ('fpu_mailbody_passreset', 'Open #1 to set a new password.', 'Oeffnen Sie #1, um ein neues Passwort zu setzen.'),
 ('servershutdown_t', 'Server shutdown at #1: #2', 'Der Server wird um #1 beendet: #2'),
 ('shutdown_maintenance', 'maintenance', 'Wartung'),
 ('inf_syslogoff', 'You have been logged off by the system.', 'Sie wurden vom System abgemeldet.'),
 ('error', 'Error', 'Fehler'), ('no_Manufacturer_released', 'No manufacturers are released for this version.', 'Fuer diese Version sind keine Hersteller freigegeben.');
-- secret-admin, secret-dealer, secret-home
insert into tbContact (guid, onlinename, password, mail, anrede, vorname, nachname, kurzzeichen, firma, firma_alter, strasse_haus, plz, ort, country, telefon, language, manufacturer, downloadWeltanixHomeVersion) values
 (1, 'admin', '7F26B79D1D37A3FCFCA244C291E572A0B03FD05BF1B821F5D01E7701A9A38B18F10DC2D5D7EBB920676D71250B118E11F63EA4B48A3EDC20166BBC8A5E4EA671', 'admin@opus.invalid', 'Herr', 'Anton', 'Adler', 'AA', 'Opus Zentrale', null, 'Hauptstr. 1', '10115', 'Berlin', 1, '030 100', 2, 1, 0),
 (2, 'dealer', '53AF4E06BCC0BF28A904837E0F6454E53A91789B4EB18872D1008C3A13D4444546ED02E14F2286794738A774752480FA506E89A649444A3D899B5B5EF25A9907', 'dealer@moebel.invalid', 'Frau', 'Berta', 'Berger', 'BB', 'Moebel Berger', 'Berger Wohnen', 'Marktplatz 3', '80331', 'Muenchen', 1, '089 200', 2, 0, 0),
 (3, 'home', '4FEBD8D40947D4F1C59327ADE5A75B541DE2C7579981564557BF0994B5BE2554640FE8675EB2EFB93EF7CF27C4DF25500083AEC668397242022D52A021B004B4', 'home@kueche.invalid', 'Herr', 'Carl', 'Cerny', 'CC', 'Kuechen Cerny', null, 'Ring 7', '1010', 'Wien', 2, '01 300', 1, 0, 2);
insert into tbRights values (1, 'Admin'), (1, 'Download'), (1, 'ServerExplorer'), (2, 'Download'), (3, 'Download');
insert into tbCustomerDelivery (kdnr_dh, fpclient, adress, k_rechnung, k_admin, k_anwendung, k_installation, alternativeDistribution, adm, pm2009, license, licenseStart, licenseEnd) values
 (10000, 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, '2024-01-01', '2030-12-31'),
 (10001, 1, 2, 2, 2, 2, 2, 0, 0, 0, 0, '2025-01-01', '2026-12-31'),
 (10002, 0, 3, 3, 3, 3, 3, 1, 0, null, 3, '2026-01-01', '2026-03-31');
insert into tbDeliveryContacts values (10001, 2), (10002, 3), (10000, 1);
insert into tbCustomerDelivery_Manufacturer values (10001, 1), (10001, 2), (10002, 1), (10000, 1), (10000, 2);
insert into tbManufacturer_Kdnr_Dealer values (10001, 'A-4711', 1), (10001, 'B-0815', 2), (10002, 'A-4712', 1);
insert into tbCustomerDistribution values (10001, 41), (10002, 42), (10000, 41), (10000, 42);
insert into tbCustomerAdditional values (10001, 'berger_logo.zip');
insert into tbDistributionsstrang values (41, 'Weltanix Standard', 1, 42, 0), (42, 'Weltanix Home', 0, null, 1);
insert into tbDistributionversion values (101, 41, 1, 0, 0, 1, '2019'), (102, 41, 1, 1, 0, 1, '2019'), (103, 41, 1, 2, 0, 0, '2022'), (201, 42, 1, 0, 0, 1, '2019');
insert into tbManufacturer values (1, 'Alpha Moebel', 'ALPHA', 'alpha', 0), (2, 'Beta Kuechen', 'BETA', null, 1);
insert into tbVersionsstrang values (11, 1, 'Alpha Katalog'), (21, 2, 'Beta Katalog');
insert into tbVersion values (111, 11, 'Alpha 2025', 1, 0, 0), (112, 11, 'Alpha 2026', 1, 1, 0), (211, 21, 'Beta 2025', 2, 0, 0);
insert into tbDistribution_Versionsstrang values (101, 11, 111), (101, 21, 211), (102, 11, 112), (102, 21, 211), (201, 11, 111);
insert into tbManufacturerDependency values (1, 2);
insert into tbComponents values (1, 14, 'Daten'), (2, 11, 'System'), (3, 12, 'Zusatz'), (4, 16, 'Weltanix'), (5, 17, 'Oberflaeche'), (6, 10, 'Konfiguration'), (7, 15, 'Halbglobal');
insert into tbConfiguration values (1, 1, 'Verkauf', 'Sales catalogue'), (2, 2, 'Planung', 'Planning catalogue');
insert into tbVersion_Component (version, component, name, inherit, compid, configuration, logiccomp) values
 (111, 4, 'alpha_wx_111.zip', 0, '6f1c2a10-0111-4000-8000-000000000004', null, 'alpha_logic'),
 (112, 4, 'alpha_wx_111.zip', 1, '6f1c2a10-0112-4000-8000-000000000004', null, 'alpha_logic'),
 (111, 5, 'alpha_ui.zip', 0, '6f1c2a10-0111-4000-8000-000000000005', null, null),
 (112, 5, 'alpha_ui_2026.zip', 0, '6f1c2a10-0112-4000-8000-000000000005', null, null),
 (111, 6, 'alpha_conf.zip', 0, '6f1c2a10-0111-4000-8000-000000000006', 1, null),
 (111, 7, 'alpha_sg.zip', 0, '6f1c2a10-0111-4000-8000-000000000007', null, null),
 (112, 7, 'alpha_sg.zip', 1, '6f1c2a10-0112-4000-8000-000000000007', null, null),
 (211, 4, 'beta_wx.zip', 0, '6f1c2a10-0211-4000-8000-000000000004', null, 'beta_logic'),
 (211, 5, 'beta_ui.zip', 0, '6f1c2a10-0211-4000-8000-000000000005', null, null),
 (211, 6, 'beta_conf.zip', 0, '6f1c2a10-0211-4000-8000-000000000006', 2, null);
insert into tbDistribution_Component values
 (null, null, 1, 'data.zip', '6f1c2a10-d000-4000-8000-000000000001'),
 (41, null, 2, 'system41.zip', '6f1c2a10-d041-4000-8000-000000000002'),
 (42, null, 2, 'system42.zip', '6f1c2a10-d042-4000-8000-000000000002'),
 (41, 101, 3, 'add101.zip', '6f1c2a10-d101-4000-8000-000000000003'),
 (41, 102, 3, 'add102.zip', '6f1c2a10-d102-4000-8000-000000000003'),
 (42, 201, 3, 'add201.zip', '6f1c2a10-d201-4000-8000-000000000003');
insert into tbDistribution_Registry values (41, 'InstallDir', 'C:\Weltanix'), (41, 'Edition', 'Standard'), (42, 'InstallDir', 'C:\WeltanixHome'), (42, 'Edition', 'Home');
insert into tbSetupKeys values (41, 'productname', 'Weltanix Standard', 1, 1), (41, 'applicationicon', 'weltanix.ico', 1, 0), (41, 'supportmail', 'support@opus.invalid', 0, 1), (41, 'ReplaceGuid_PageControl', '0c3f8a4e-5d21-4b7a-9e61-2f0d5c7b1a94;6f1c2a10-0041-4000-8000-00000000a941', 1, 0), (42, 'productname', 'Weltanix Home', 1, 1);
insert into tbVarField values (10001, 1, 'Verband:Moebelring|Rabatt:12');
insert into tbSettings_Dialogs values (1, 'frmLetterCustomer'), (2, 'ucServerExplorer');
insert into tbSettings_Keys values (1, 'notvisiblecolumns'), (2, 'columnsorder'), (3, 'showpreview');
insert into tbSettings_Dialog_Keys values (1, 1, 1, 1), (2, 1, 2, 1), (3, 1, 3, 2), (4, 2, 2, 1);
insert into tbSettings_Values values (1, 1, 'fpclient|print'), (3, 1, '1');
insert into tbPrintTemplates values (1, 'letter', 'Anschreiben.docx'), (2, 'contract', 'Vertrag.docx'), (3, 'bill', 'Rechnung.docx'), (4, 'payremind', 'Mahnung.docx');
insert into tbDirectoryRights values (1, 'Vorlagen', 'templates', 1, 1), (1, 'Upload', 'upload', 1, 1), (2, 'Vorlagen', 'templates', 1, 0), (2, 'Upload', 'upload', 1, 1);
-- Delivery times; type = unit: 1 day, 2 week, 3 month.
insert into tbDeliveryTime_Manufacturer values (1, 14, 1), (2, 3, 2);
insert into tbDeliveryTime_Country (guid, manufacturer_id, deliverytime, type) values (1, 1, 10, 1), (2, 1, 17, 1), (2, 2, 4, 2);
insert into tbDeliveryTime_Program (program, manufacturer_id, deliverytime, type) values ('Wohnen', 1, 12, 1), ('Kueche', 2, 2, 3);
insert into tbDeliveryTime_Parameter (program, manufacturer, parameter, [key], deliverytime, type) values ('Wohnen', 1, 'Farbe', 'eiche', 16, 1);
-- Texts of the delivery-time editor.
insert into tbLanguageText values
 ('save', 'Save', 'Speichern'), ('reset_t', 'Reset', 'Zuruecksetzen'), ('country_t', 'Country', 'Land'), ('manufacturer_t', 'Manufacturer', 'Hersteller'),
 ('day', 'day(s)', 'Tag(e)'), ('week', 'week(s)', 'Woche(n)'), ('Month', 'month(s)', 'Monat(e)'), ('program', 'Program', 'Programm'),
 ('deliverytime', 'Delivery time', 'Lieferzeit'), ('enterdeliverytime', 'Please enter a name and a delivery time.', 'Bitte Namen und Lieferzeit eingeben.'),
 ('add', 'Add', 'Hinzufuegen'), ('delete', 'Delete', 'Loeschen'), ('configsaved_t', 'The configuration has been saved.', 'Die Konfiguration wurde gespeichert.'),
 ('error_t', 'Error', 'Fehler'),
 ('wantLoadPrograms', 'Create the program list from a manufacturer folder?', 'Programmliste aus einem Herstellerverzeichnis erstellen?'),
 ('ProgramCreate', 'Create programs', 'Programme erstellen'), ('selectManufacturer', 'Select the manufacturer folder', 'Herstellerverzeichnis auswaehlen');
-- Letters a dealer is due for (PRINT_PAYMENT idents: contract, bill, payment reminder).
insert into tbPaymentDue values (10001, 'c3e216c6-b6fa-4397-9e54-fbb65ce81a04'), (10002, '1591bc1b-bc61-4a4a-a88e-b5661c0cc9f2');
