-- Default user-configuration database (Core.UserConfig_Default), in the plain SQL form that the
-- Jet stand-in (stubs/JetOleDb) turns into a database on its first open. It holds the base
-- tables before CUserConfig.Read's schema patches 01-07, which add the patch flags, the user
-- columns and the rights and links they name.
CREATE TABLE [Features] ([active] BIT NOT NULL DEFAULT 0);
INSERT INTO [Features] ([active]) VALUES (0);

CREATE TABLE [Rights] ([guid] TEXT(50) PRIMARY KEY, [rName] INTEGER, [rDesc] INTEGER);

CREATE TABLE [Group] ([guid] TEXT(50) PRIMARY KEY, [gName] INTEGER, [gDescr] INTEGER, [nameUDef] TEXT(255), [descrUDef] TEXT(255), [uDef] BIT NOT NULL DEFAULT 0);
-- The administrators' group that User.IsAdmin and patch 03 name.
INSERT INTO [Group] ([guid], [uDef]) VALUES ('0b099285-5187-4df5-ac63-f79ff95c2d34', 0);

CREATE TABLE [User] ([guid] TEXT(50) PRIMARY KEY, [userName] TEXT(255), [password] TEXT(255), [active] BIT NOT NULL DEFAULT 0, [nameFirst] TEXT(255), [nameLast] TEXT(255), [telefon] TEXT(255));

CREATE TABLE [Share] ([guid] TEXT(50) PRIMARY KEY, [from] TEXT(50), [to] TEXT(50), [type] INTEGER NOT NULL DEFAULT 0, [fromAdmin] BIT NOT NULL DEFAULT 0, [dateFrom] TEXT(50), [dateTo] TEXT(50));

CREATE TABLE [Section] ([guid] TEXT(50) PRIMARY KEY, [sName] TEXT(255), [sDescr] TEXT(255));
CREATE TABLE [SectionStore] ([sGuid] TEXT(50), [store] INTEGER);
CREATE TABLE [GroupStore] ([gGuid] TEXT(50), [store] INTEGER);
CREATE TABLE [GroupRights] ([rGuid] TEXT(50), [gGuid] TEXT(50));
CREATE TABLE [UserStore] ([uGuid] TEXT(50), [store] INTEGER);
CREATE TABLE [UserGroups] ([gGuid] TEXT(50), [uGuid] TEXT(50));
CREATE TABLE [UserRights] ([rGuid] TEXT(50), [uGuid] TEXT(50));
CREATE TABLE [UserSection] ([sGuid] TEXT(50), [uGuid] TEXT(50), [store] INTEGER);
