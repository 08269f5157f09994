/*
 * Encodes and decodes the strings exchanged between client and server. Outgoing requests and
 * responses are built as XML, turned into UTF-8 bytes, gzip-compressed, prefixed with their
 * four-byte uncompressed length and Base64-encoded by Compress.CompressData; DeCompressData
 * reverses these steps. A request is an rxml root with id, mainrequest, request, check and params
 * or params_ex children; Request.Make writes it, and Request.Get reads it back into a Request
 * through GetFromXML. A list response is an axml root with an answer element of numbered p
 * elements, and an error is marked by "error" at index 1, with the message at 2 and the source at
 * 3. ConvertResponse decompresses a response and turns that error marker into an Exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Data;
using System.Xml;
using System.Linq;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Nucleus
{
    public sealed class Coding
    {
        /// <summary>
        /// Dienst der Anfragestrings kodiert und dekodiert
        /// </summary>
        public Coding()
        {
        }
        /// <summary>
        /// Sehr simple Kompression.
        /// </summary>
        public struct Compress
        {
            /// <summary>
            /// Kompriemiert einen String
            /// </summary>
            /// <param name="input">String der Komprimiert werden soll</param>
            public static string CompressData(string input)
            {
                string sReturnString = input;
                // The length prefix counts UTF-8 bytes, not characters: "ä" is one char but two
                // bytes, so its prefix holds 2.
                byte[] btUTF8 = System.Text.Encoding.UTF8.GetBytes(sReturnString);


                byte[] gzData;
                byte[] baData;

                MemoryStream msCompressed = new MemoryStream();
                // leaveOpen is true so that disposing the GZipStream, which writes the gzip
                // trailer, leaves msCompressed open for reading. Reading before the dispose would
                // miss the trailer.
                using (GZipStream gz = new GZipStream(msCompressed, CompressionMode.Compress, true))
                {
                    gz.Write(btUTF8, 0, btUTF8.Length);
                }
                msCompressed.Position = 0;

                gzData = new byte[msCompressed.Length];

                msCompressed.Read(gzData, 0, gzData.Length);

                // die unkomprimierte Länge in den ersten 4 Bytes ablegen
                baData = new byte[gzData.Length + 4];
                // Layout is [4-byte length][gzip data]. BitConverter uses the machine's byte
                // order, so on a little-endian machine a 300-byte payload gets the prefix 2C 01 00
                // 00, which DeCompressData reads back on the same byte order.
                Buffer.BlockCopy(gzData, 0, baData, 4, gzData.Length);
                Buffer.BlockCopy(BitConverter.GetBytes(btUTF8.Length), 0, baData, 0, 4);


                // Base64 lets the binary result travel as a plain string.
                sReturnString = Convert.ToBase64String(baData);
                try { msCompressed.Close(); }
                catch { }
                finally { msCompressed = null; }
                return sReturnString;
            }

            /// <summary>
            /// Dekomprimiert einen String
            /// </summary>
            /// <param name="input">Zu dekomprimierender String</param>
            public static string DeCompressData(string input)
            {
                byte[] baData;
                byte[] gzData;
                string sRetVal = input;

                // Invalid Base64 throws a FormatException here. Fewer than four decoded bytes make
                // BitConverter.ToInt32 throw, because there is no room for a length prefix.
                baData = Convert.FromBase64String(sRetVal);

                using (MemoryStream msDecompressed = new MemoryStream())
                {
                    // die ersten 4 Bytes enthalten die unkomprimierte Länge
                    int i4Length = BitConverter.ToInt32(baData, 0);
                    // A negative prefix is rejected. A prefix of zero gives an empty string,
                    // because the read loop below never runs.
                    if (i4Length < 0)
                    {
                        throw new InvalidDataException("Ungültige Datenlänge");
                    }
                    // Only the bytes after the four-byte prefix are handed to the gzip reader.
                    msDecompressed.Write(baData, 4, baData.Length - 4);

                    msDecompressed.Position = 0;

                    using (GZipStream gzipDecompr = new GZipStream(msDecompressed, CompressionMode.Decompress))
                    using (MemoryStream msResult = new MemoryStream())
                    {
                        byte[] btBuffer = new byte[4096];
                        int iRemaining = i4Length;
                        int iRead;
                        // Reads no more than the promised length. Output stops once iRemaining
                        // reaches zero even if more data follows, and it ends early, giving a
                        // shorter string, if the gzip stream runs out first. A prefix of 5000 is
                        // read as 4096 bytes, then 904.
                        while (iRemaining > 0 && (iRead = gzipDecompr.Read(btBuffer, 0, Math.Min(btBuffer.Length, iRemaining))) > 0)
                        {
                            msResult.Write(btBuffer, 0, iRead);
                            iRemaining -= iRead;
                        }
                        gzData = msResult.ToArray();
                    }

                    sRetVal = System.Text.Encoding.UTF8.GetString(gzData);
                }
                return sRetVal;
            }

            /// <summary>
            /// Writes the UTF-8 bytes of input as their count, an underscore, then each byte as a
            /// zero-padded three-digit decimal: "Hi" gives "2_072105". FromByteString reverses
            /// this.
            /// </summary>
            private static string ToByteString(string input)
            {
                int iCountRead = input.Length;
                System.Text.UTF8Encoding oUTF = new System.Text.UTF8Encoding();
                string strRet = null;
                byte[] fBytes = new byte[oUTF.GetByteCount(input)];
                // iCountRead equals input.Length, so the conditional always picks input.Length and
                // the whole string is encoded.
                oUTF.GetBytes(input, 0, (input.Length <= iCountRead ? input.Length : iCountRead), fBytes, 0);

                strRet = fBytes.Length.ToString() + "_";
                for (int l = 0; l < fBytes.Length; l++)
                {
                    // Padding to three digits lets the decoder cut fixed triplets: 7 becomes 007
                    // and 42 becomes 042.
                    if (fBytes[l] < 10)
                    {
                        strRet = strRet + "00" + Convert.ToString(fBytes[l]);
                    }
                    else if (fBytes[l] < 100)
                    {
                        strRet = strRet + "0" + Convert.ToString(fBytes[l]);
                    }
                    else
                    {
                        strRet = strRet + Convert.ToString(fBytes[l]);
                    }
                }
                return strRet;
            }

            private static string FromByteString(string input)
            {
                byte[] fBytes;
                // The number before the first underscore sizes the byte array, and each following
                // three-character group is parsed as one byte. Fewer groups than declared leave
                // trailing zero bytes.
                int iBytefoundIndex = input.IndexOf("_");
                try
                {
                    // Position des Absolutbyte holen
                    fBytes = new byte[Convert.ToInt32(input.Substring(0, iBytefoundIndex))];
                    // String mit ByteWerten übergeben
                    input = input.Substring(iBytefoundIndex + 1);

                    iBytefoundIndex = 0;
                    // tripletts holen und daraus die ascii zeichen bilden
                    for (int l = 0; l < input.Length; l += 3)
                    {
                        // Any of these throws and lands in the catch: a group that is not a
                        // number, a value above 255, more groups than the declared count, or a
                        // trailing group shorter than three characters.
                        fBytes[iBytefoundIndex] = Convert.ToByte(input.Substring(l, 3));
                        iBytefoundIndex += 1;
                    }
                    System.Text.UTF8Encoding oUTF = new System.Text.UTF8Encoding();

                    return oUTF.GetString(fBytes);
                }
                catch
                {
                    // Any parse failure returns the current value of input instead of throwing.
                    // Once the prefix has been cut off, that value is only the text after the
                    // underscore.
                    return input;
                }
            }
        }
        /// <summary>
        /// Prozedur zum Anlegen von Antwortstrings des Servers
        /// </summary>
        public struct Response
        {
            /// <summary>
            /// Erstellt einen Antwortstreng für einen Client
            /// </summary>
            /// <param name="p">Parameter die im Antwortstreng enthalten sein sollen</param>
            public static string Make(params string[] p)
            {
                // Make("a","b") produces <axml><answer><p index="1">a</p><p
                // index="2">b</p></answer></axml> before compression. A null or empty p gives an
                // empty answer element.
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml("<axml></axml>");
                System.Xml.XmlNode n;
                System.Xml.XmlNode nRoot = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "answer", "");
                System.Xml.XmlAttribute aID;
                if (p != null)
                {
                    if (p.Length > 0)
                    {
                        for (int l = 0; l < p.Length; l++)
                        {
                            n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "p", "");
                            n.InnerText = p[l];
                            aID = xmlDoc.CreateAttribute("index");
                            // Indices start at 1, which IsError, Get_Error and Get_Parameter rely
                            // on.
                            aID.Value = Convert.ToString(l + 1);
                            n.Attributes.Append(aID);
                            nRoot.AppendChild(n);
                        }
                    }
                }
                xmlDoc.DocumentElement.AppendChild(nRoot);
                return Coding.Compress.CompressData(xmlDoc.OuterXml);
            }

            /// <summary>
            /// Writes the inline schema together with the data so Get_DataSet can rebuild the
            /// tables and their column types. This output is not wrapped in axml.
            /// </summary>
            public static string Make(DataSet ds)
            {
                StringWriter writer = new StringWriter();
                ds.WriteXml(writer, XmlWriteMode.WriteSchema);
                string tmp = writer.ToString();
                writer.Close();
                return Coding.Compress.CompressData(tmp);
            }

            /// <summary>
            /// Same as Make(object), except the writer reports UTF-8. The XML declaration written
            /// by XmlSerializer therefore names utf-8 instead of the utf-16 a plain StringWriter
            /// reports.
            /// </summary>
            public static string MakeAsUTF8(object obj)
            {
                string sXml = "";
                try
                {
                    System.Type type = obj.GetType();
                    bool bIsSerializable;

                    bIsSerializable = type.IsSerializable;
                    XmlSerializer objXmlSerializer = new XmlSerializer(obj.GetType());

                    Utf8StringWriter s = new Utf8StringWriter();
                    
                    objXmlSerializer.Serialize(s, obj);
                    sXml = s.ToString();
                }
                catch (Exception ex)
                {
                    // Any serialization failure, including a null obj failing at GetType, is
                    // returned as a compressed error response from Make(Exception) instead of
                    // being thrown.
                    return Coding.Response.Make(ex);
                }
                return Coding.Compress.CompressData(sXml);
            }

            /// <summary>
            /// Erstellt einen Antwortstreng für einen Client
            /// </summary>
            /// <param name="obj">Objekt das im Antwortstreng enthalten sein soll</param>
            public static string Make(object obj)
            {
                string sXml = "";
                try
                {
                    System.Type type = obj.GetType();
                    bool bIsSerializable;

                    bIsSerializable = type.IsSerializable;
                    XmlSerializer objXmlSerializer = new XmlSerializer(obj.GetType());

                    StringWriter s = new StringWriter();
                    objXmlSerializer.Serialize(s, obj);
                    sXml = s.ToString();
                }
                catch (Exception ex)
                {
                    // As in MakeAsUTF8, serialization failures become an error response rather
                    // than an exception.
                    return Coding.Response.Make(ex);
                }
                return Coding.Compress.CompressData(sXml);
            }

            public static string Make(Exception ex)
            {
				// Builds the triple that IsError and Get_Error look for: index 1 "error", index 2
				// the message, index 3 the source.
				return Coding.Response.Make(new string[] { "error", ex.Message, ex.Source });
            }

            /// <summary>
            /// Prüft einen Antwortstreng auf Fehler
            /// </summary>
            /// <param name="response">Zu prüfender Antwortstreng</param>
            public static bool IsError(string response)
            {
                // Expects decompressed XML. Only a p element with index 1 whose text is "error",
                // in any letter case, marks an error. Any exception while loading or reading also
                // counts as an error, for example text that is not XML, or a serialized object
                // that contains a p element without an index attribute.
                bool fRetVal = false;
                System.Xml.XmlDocument srv = new System.Xml.XmlDocument();
                // A null XmlResolver keeps the parser from fetching external entities or DTDs; the
                // same setting is used by the other readers here.
                srv.XmlResolver = null;
                try
                {
                    srv.LoadXml(response);
                    foreach (System.Xml.XmlNode n in srv.GetElementsByTagName("p"))
                    {
                        if (Convert.ToInt32(n.Attributes["index"].Value) == 1)
                        {
                            if (n.InnerText.ToLower() == "error")
                            {
                                fRetVal = true;
                            }
                        }
                    }
                }
                catch
                {
                    fRetVal = true;
                }

                return fRetVal;
            }
            /// <summary>
            /// Holt aus einem Antwortstreng einen Exception Wert
            /// </summary>
            /// <param name="response">Eregebnis-String bei Exception-zurückgabe</param>
            public static Exception Get_Error(string response)
            {
                // Takes the message from index 2 and the source from index 3. If the text cannot
                // be parsed, the whole response becomes the message. If neither value is found, an
                // Exception with the default message is returned.
                Exception wexc = new Exception();
                string sMessage = null;
                string sSource = null;
                try
                {
                    System.Xml.XmlDocument srv = new System.Xml.XmlDocument();
                    srv.XmlResolver = null;
                    srv.LoadXml(response);
                    foreach (System.Xml.XmlNode n in srv.GetElementsByTagName("p"))
                    {
                        switch (Convert.ToInt32(n.Attributes["index"].Value))
                        {
                            case 2:
                                sMessage = n.InnerText;
                                break;
                            case 3:
                                sSource = n.InnerText;
                                break;
                        }
                    }
                }
                catch
                {
                    sMessage = response;
                }
                if (sMessage != null)
                {
                    wexc = new Exception(sMessage);
                }
                if (sSource != null)
                {
                    wexc.Source = sSource;
                }
                return wexc;
            }
            /// <summary>
            /// Holt einen Parameter aus einem Antwortstreng
            /// </summary>
            /// <param name="response">Konvertierter Antwort string</param>
            /// <param name="index">index des Parameters</param>
            public static string Get_Parameter(string response, int index)
            {
                // Returns the text of the p element with the given 1-based index, or null if none
                // matches. When several match, the last one wins. Unlike IsError, this method lets
                // XML errors and missing-attribute exceptions propagate to the caller.
                string fpar = null;
                System.Xml.XmlDocument srv = new System.Xml.XmlDocument();
                srv.XmlResolver = null;
                srv.LoadXml(response);
                foreach (System.Xml.XmlNode n in srv.GetElementsByTagName("p"))
                {
                    if (Convert.ToInt32(n.Attributes["index"].Value) == index)
                    {
                        fpar = n.InnerText;
                    }
                }
                return fpar;
            }

            /// <summary>
            /// Expects the uncompressed XML produced by Make(DataSet), such as the string
            /// ConvertResponse returns. A copy of the loaded DataSet is returned.
            /// </summary>
            public static DataSet Get_DataSet(string response)
            {
                StringReader reader = new StringReader(response);
                DataSet ds = new DataSet();

                ds.ReadXml(reader);

                reader.Close();

                return ds.Copy();
            }

            /// <summary>
            /// Wandelt einen String zum dekomprimieren um bzw. prüft auf fehler
            /// </summary>
            /// <param name="response">Rückgabestring vom Server</param>
            /// <param name="error">Enthält ggf. eine Fehlermeldung</param>
            public static string ConvertResponse(string response, out Exception error)
            {
                // Decompresses first, because IsError and Get_Error read plain XML; decompression
                // errors propagate to the caller. On an error response the method returns null and
                // puts the rebuilt Exception in error. Otherwise error stays null and the XML is
                // returned.
                error = null;
                string sConverted = Compress.DeCompressData(response);
                if (IsError(sConverted) == true)
                {
                    error = Get_Error(sConverted);
                    return null;
                }
                return sConverted;
            }
            // von StringWriter abgeleitete Klasse
            private class Utf8StringWriter : StringWriter
            {
                // Encoding-Eigenschaft überschreiben
                public override Encoding Encoding
                {
                    // StringWriter reports UTF-16 by default; returning UTF-8 here changes the
                    // encoding named in the serializer's XML declaration.
                    get { return Encoding.UTF8; }
                }
            }
        }
        /// <summary>
        /// Objekt zum aufbau eines Anfragestrings
        /// </summary>
        public sealed class Request
        {
            /// <summary>
            /// These fields mirror the id, mainrequest, request, params, params_ex and check
            /// elements of the rxml format.
            /// </summary>
            private string _uid;
            private Core.Request.MainType _mainrequest;
            private Core.Request.Type _request;
            private RequestParams _params;
            private RequestParamsEx _ExtendedParams;
            private CheckList _checkdata;
            /// <summary>
            /// Erstellt einen Anfragestring für den Server
            /// </summary>
            public Request()
            {
                // A new request starts with no user id, both types set to _None and empty
                // collections, which GetFromXML then fills in.
                this._uid = null;
                this._mainrequest = Core.Request.MainType._None;
                this._request = Core.Request.Type._None;
                this._params = new RequestParams();
                this._ExtendedParams = new RequestParamsEx();
                this._checkdata = new CheckList();
            }

            /// <summary>
            /// Copies references, so the copy shares its RequestParams, RequestParamsEx and
            /// CheckList objects with r. Changing the parameters through one instance changes them
            /// for the other.
            /// </summary>
            public Request(Request r)
            {
                this._uid = r._uid;
                this._params = r._params;
                this._request = r._request;
                this._ExtendedParams = r._ExtendedParams;
                this._mainrequest = r._mainrequest;
                this._checkdata = r._checkdata;
            }
            /// <summary>
            /// Dekodiert einen Anfragestring eines Clients und erstellt eine Instanz der Anfrage
            /// </summary>
            /// <param name="request">Anfragestring</param>
            public Request(string request)
            {
                // Parses a compressed request string and takes over the fields of the temporary
                // result.
                Request r = Request.Get(request);
                this._uid = r._uid;
                this._params = r._params;
                this._request = r._request;
                this._ExtendedParams = r._ExtendedParams;
                this._mainrequest = r._mainrequest;
                this._checkdata = r._checkdata;
            }

            /// <summary>
            /// Keeps the user id, extended parameters and check list of request, replaces the
            /// parameters, and resets both request types to _None.
            /// </summary>
            public Request(Request request, RequestParams param)
            {
                this._uid = request._uid;
                this._params = param;
				this._ExtendedParams = request._ExtendedParams;
                this._request = Core.Request.Type._None;
                this._mainrequest = Core.Request.MainType._None;
                this._checkdata = request._checkdata;
            }

            /// <summary>
            /// Benutzer ID der Anfrage (sofern die Anfrage noch nicht versendet wurde ist der Wert null)
            /// </summary>
            public string UID
            {
                // Only parsing assigns this value; there is no setter.
                get
                {
                    return this._uid;
                }
            }
            /// <summary>
            /// Anfragekategorie
            /// </summary>
            public Core.Request.MainType RequestMainType
            {
                get
                {
                    return this._mainrequest;
                }
            }
            /// <summary>
            /// Anfragenart
            /// </summary>
            public Core.Request.Type RequestType
            {
                get
                {
                    return this._request;
                }
            }
            /// <summary>
            /// Anfrageparameter
            /// </summary>
            public RequestParams Parameter
            {
                get
                {
                    return this._params;
                }
				set
				{
					this._params=value;
				}
			}
			public RequestParamsEx ExtendedParams
			{
				get
				{
					return this._ExtendedParams;
				}
				set
				{
					this._ExtendedParams = value;
				}
			}
			public CheckList Check
			{
				get
				{
					return this._checkdata;
				}
			}
			/// <summary>
			/// Prozedur zur Erstellung einer Instanz des Request-Objekts aus einem komprimierten Anfragestrings
			/// </summary>
			/// <param name="request">Komprimierter Anfragestrings</param>
			public static Request Get(string request)
			{
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;
				// Expects the compressed form produced by Make; Get(request, false) accepts raw
				// XML instead.
				xmlDoc.LoadXml(Coding.Compress.DeCompressData(request));
				return Request.GetFromXML(xmlDoc);
			}

			public static Request Get(string request, bool compressed)
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				if (!compressed)
				{
					xmlDoc.LoadXml(request);
				}
				else
				{
					xmlDoc.LoadXml(Coding.Compress.DeCompressData(request));
				}
				return Request.GetFromXML(xmlDoc);
			}
			/// <summary>
			/// Reads every rxml element in the document and dispatches on each child's lower-cased,
			/// trimmed name; unknown children are skipped. A later id, mainrequest or request
			/// element overwrites an earlier one. Texts are trimmed, so " 42 " is stored as "42".
			/// </summary>
			private static Request GetFromXML(System.Xml.XmlDocument doc)
			{
				Request r = new Request();

				int i;
				CheckList l;
				CheckTableData tbl;
				JoinData jnd;
				ColunmData cl;
				foreach (System.Xml.XmlNode n in doc.GetElementsByTagName("rxml"))
				{
					foreach (System.Xml.XmlNode np in n.ChildNodes)
					{
						switch (np.Name.ToLower().Trim())
						{
							case "id":
								r._uid = np.InnerText.Trim();
								break;
							case "mainrequest":
								r._mainrequest = Core.Request.GetMainType(np.InnerText.Trim());
								break;
							case "request":
								r._request = Core.Request.GetType(np.InnerText.Trim());
								break;
							case "check":
								// Each child of check is one table, named by its element name,
								// with optional join and column sections.
								l = new CheckList();
								foreach (System.Xml.XmlNode nTable in np.ChildNodes)
								{
									tbl = new CheckTableData();
									tbl._TableName = nTable.Name;
									foreach (System.Xml.XmlNode nSub in nTable.ChildNodes)
									{
										switch (nSub.Name.ToLower())
										{
											case "join":
												foreach (System.Xml.XmlNode nSub2 in nSub.ChildNodes)
												{
													jnd = new JoinData();
													// Join elements are named j plus the index, as
													// AddCheckListToXML writes them, so "j2" gives index
													// 2. All five attributes must be present, or reading
													// Value throws.
													jnd._Index = Convert.ToInt32(nSub2.Name.Substring(1));
													jnd._JoinTable = nSub2.Attributes["stable"].Value;
													jnd._DestinationTable = nSub2.Attributes["dtable"].Value;
													jnd._Type = tbl.GetJoinType(nSub2.Attributes["type"].Value);
													jnd._DestinationColumn = nSub2.Attributes["dcol"].Value;
													jnd._JoinColumn = nSub2.Attributes["scol"].Value;
													tbl._JoinList.Add(jnd._Index, jnd.Clone());
												}
												break;
											case "column":
												foreach (System.Xml.XmlNode ncol in nSub.ChildNodes)
												{
													cl = new ColunmData();
													cl._Name = ncol.Name;
													// Empty text becomes DBNull.Value. AddCheckListToXML
													// writes null values as empty text, so they come
													// back as DBNull. All other values come back as
													// strings.
													if (ncol.InnerText.Length != 0)
													{
														cl._Value = ncol.InnerText;
													}
													else
													{
														cl._Value = DBNull.Value;
													}
													cl._DataType = tbl.GetDbType(ncol.Attributes["type"].Value);
													cl._Table = ncol.Attributes["table"].Value;
													tbl._Columns.Add(cl._Name, cl.Clone());
												}
												break;
										}
									}
									l.Add(tbl.Clone());
								}
								// A later check element replaces the list built from an earlier
								// one.
								r._checkdata = l;
								break;
							case "params":
								i = 0;
								foreach (System.Xml.XmlNode nSub in np.ChildNodes)
								{
									// The index attribute becomes the dictionary key. A repeated
									// index makes Dictionary.Add throw, and so does a p element
									// without an index attribute.
									i = Convert.ToInt32(nSub.Attributes["index"].Value);
									r._params.Add(i, nSub.InnerText.Trim());
								}
								break;
							case "params_ex":
								foreach (System.Xml.XmlNode nSub in np.ChildNodes)
								{
									string strIndex = nSub.Attributes["index"].Value.ToString();
									// Extended parameters are keyed by the index text as written,
									// not by a number.
									r._ExtendedParams.Add(strIndex, nSub.InnerText.Trim());
								}
								break;
							default:
								break;
						}
					}
				}
				return r;
			}
            /// <summary>
            /// Erstellung einesantword Anfragestrings
            /// </summary>
            /// <param name="id">Benutzer ID</param>
            /// <param name="mainrequest">Anfragekategorie</param>
            /// <param name="request">Anfragestring</param>
            /// <param name="p">Serieller Array für zusätzliche Anfrageparameter</param>
            public static string Make(string id, string mainrequest, string request, params string[] p)
            {
                // Produces a compressed request with numbered params and an empty check element.
                return Coding.Compress.CompressData(PrepareRequest(id, mainrequest, request, p));
            }
            /// <summary>
            /// Erstellung einesantword Anfragestrings
            /// </summary>
            /// <param name="id">Benutzer ID</param>
            /// <param name="mainrequest">Anfragekategorie</param>
            /// <param name="request">Anfragestring</param>
            /// <param name="Params">Dictionary für zusätzliche Anfrageparameter</param>
            public static string Make(string id, string mainrequest, string request, Dictionary<string, string> Params)
            {
                // The dictionary entries go into params_ex, keyed by their dictionary keys; no
                // params element is written.
                return Coding.Compress.CompressData(PrepareRequest(id, mainrequest, request, Params));
            }

            /// <summary>
            /// Erstellung einesantword Anfragestrings
            /// </summary>
            /// <param name="id">Benutzer ID</param>
            /// <param name="mainrequest">Anfragekategorie</param>
            /// <param name="request">Anfragestring</param>
            /// <param name="compress">wenn false, wird nicht komprimiert, sondern der XML-String zurückgegeben</param>
            /// <param name="p">Serieller Array für zusätzliche Anfrageparameter</param>
            public static string Make(string id, string mainrequest, string request, bool compress, params string[] p)
            {
                // With compress false, the rxml text is returned as is, for readers that call
                // Get(request, false).
                if (!compress)
                {
                    return PrepareRequest(id, mainrequest, request, p);
                }
                else
                {
                    return Coding.Compress.CompressData(PrepareRequest(id, mainrequest, request, p));
                }
            }
            /// <summary>
            /// Erstellung einesantword Anfragestrings
            /// </summary>
            /// <param name="id">Benutzer ID</param>
            /// <param name="mainrequest">Anfragekategorie</param>
            /// <param name="request">Anfragestring</param>
            /// <param name="checkdata">Check-Liste</param>
            /// <param name="p">Serieller Array für zusätzliche Anfrageparameter</param>
            public static string Make(string id, string mainrequest, string request, CheckList checkdata, params string[] p)
            {
                // Builds the same layout as PrepareRequest, but fills check from checkdata and
                // always compresses.
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml("<rxml></rxml>");
                System.Xml.XmlNode n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "id", "");
                if (id != null)
                {
                    n.InnerText = id;
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "mainrequest", "");
                if (mainrequest != null && mainrequest.Length > 0)
                {
                    n.InnerText = mainrequest;
                }
                else
                {
                    // A null or empty category is written as the name of MainType._None; the
                    // request element below is handled the same way with Type._None.
                    n.InnerText = Core.Request.MainType._None.ToString();
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "request", "");
                if (request != null && request.Length > 0)
                {
                    n.InnerText = request;
                }
                else
                {
                    n.InnerText = Core.Request.Type._None.ToString();
                }
                xmlDoc.DocumentElement.AppendChild(n);
                System.Xml.XmlNode ncheck = Request.AddCheckListToXML(xmlDoc, checkdata);
                xmlDoc.DocumentElement.AppendChild(ncheck);
                System.Xml.XmlNode nparams = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "params", "");
                if (p != null)
                {
                    if (p.Length > 0)
                    {
                        System.Xml.XmlAttribute aParam;
                        for (int i = 0; i < p.Length; i++)
                        {
                            n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "p", "");
                            n.InnerText = p[i];
                            aParam = xmlDoc.CreateAttribute("index");
                            aParam.Value = Convert.ToString(i + 1);
                            n.Attributes.Append(aParam);
                            nparams.AppendChild(n);
                        }
                    }
                }
                xmlDoc.DocumentElement.AppendChild(nparams);
                return Coding.Compress.CompressData(xmlDoc.OuterXml);
            }
            /// <summary>
            /// Erstellung einesantword Anfragestrings
            /// </summary>
            /// <param name="id">Benutzer ID</param>
            /// <param name="mainrequest">Anfragekategorie</param>
            /// <param name="request">Anfragestring</param>
            /// <param name="p">Serieller Array für zusätzliche Anfrageparameter</param>
			public static Request MakeRequest(string id, string mainrequest, string request, params string[] p)
			{
				// Builds the compressed string and parses it back, so the returned Request holds
				// the values as GetFromXML reads them: trimmed, with both types mapped to enums.
				return new Request(Request.Make(id, mainrequest, request, p));
			}
            /// <summary>
            /// Writes each table in checkdata as an element named after the table, holding
            /// j&lt;index&gt; join children and one child per column named after that column. Table
            /// and column names must therefore be valid XML names, or CreateNode throws. A null or
            /// empty list gives an empty check element.
            /// </summary>
            private static System.Xml.XmlNode AddCheckListToXML(System.Xml.XmlDocument doc, CheckList checkdata)
            {
                System.Xml.XmlNode nParent;
                System.Xml.XmlNode n = doc.CreateNode(System.Xml.XmlNodeType.Element, "check", "");
                if (checkdata != null)
                {
                    if (checkdata.Count > 0)
                    {
                        System.Xml.XmlNode nTable;
                        System.Xml.XmlNode nJoin;
                        System.Xml.XmlNode ncolumn;
                        System.Xml.XmlAttribute aColAttribute;

                        foreach (CheckTableData pTable in checkdata.Values)
                        {
                            nTable = doc.CreateNode(System.Xml.XmlNodeType.Element, pTable._TableName, "");
                            nJoin = doc.CreateNode(System.Xml.XmlNodeType.Element, "join", "");

                            foreach (JoinData pJoin in pTable._JoinList.Values)
                            {
                                // The "j" prefix is stripped again by Substring(1) in GetFromXML
                                // to recover the index.
                                nParent = doc.CreateNode(System.Xml.XmlNodeType.Element, "j" + pJoin._Index.ToString(), "");
                                #region Attribute hinzufügen
                                aColAttribute = doc.CreateAttribute("stable");
                                aColAttribute.Value = pJoin._JoinTable;
                                nParent.Attributes.Append(aColAttribute);
                                aColAttribute = doc.CreateAttribute("dtable");
                                aColAttribute.Value = pJoin._DestinationTable;
                                nParent.Attributes.Append(aColAttribute);
                                aColAttribute = doc.CreateAttribute("type");
                                aColAttribute.Value = pJoin._Type.ToString();
                                nParent.Attributes.Append(aColAttribute);
                                aColAttribute = doc.CreateAttribute("dcol");
                                aColAttribute.Value = pJoin._DestinationColumn;
                                nParent.Attributes.Append(aColAttribute);
                                aColAttribute = doc.CreateAttribute("scol");
                                aColAttribute.Value = pJoin._JoinColumn;
                                nParent.Attributes.Append(aColAttribute);
                                #endregion
                                nJoin.AppendChild(nParent);
                            }
                            nTable.AppendChild(nJoin);

                            ncolumn = doc.CreateNode(System.Xml.XmlNodeType.Element, "column", "");
                            foreach (ColunmData pSpalte in pTable._Columns.Values)
                            {
                                nParent = doc.CreateNode(System.Xml.XmlNodeType.Element, pSpalte._Name, "");
                                #region Attribute hinzufügen
                                aColAttribute = doc.CreateAttribute("type");
                                aColAttribute.Value = pSpalte._DataType.ToString();
                                nParent.Attributes.Append(aColAttribute);
                                aColAttribute = doc.CreateAttribute("table");
                                aColAttribute.Value = pSpalte._Table;
                                nParent.Attributes.Append(aColAttribute);
                                #endregion
                                if (pSpalte._Value != null)
                                {
                                    // Values are stored as their ToString text, and DBNull gives
                                    // empty text; only the type attribute carries the data type
                                    // back.
                                    nParent.InnerText = pSpalte._Value.ToString();
                                }
                                else
                                {
                                    nParent.InnerText = "";
                                }
                                ncolumn.AppendChild(nParent);
                            }
                            nTable.AppendChild(ncolumn);
                            n.AppendChild(nTable);

                        }


                    }
                }
                return n;
            }
            /// <summary>
            /// Writes the elements in the order id, mainrequest, request, check, params; check
            /// stays empty. A null id gives an empty id element. Params are numbered from 1, so
            /// ("x","y") become p elements with index 1 and 2.
            /// </summary>
            private static string PrepareRequest(string id, string mainrequest, string request, params string[] p)
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml("<rxml></rxml>");
                System.Xml.XmlNode n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "id", "");
                if (id != null)
                {
                    n.InnerText = id;
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "mainrequest", "");
                if (mainrequest != null && mainrequest.Length > 0)
                {
                    n.InnerText = mainrequest;
                }
                else
                {
                    n.InnerText = Core.Request.MainType._None.ToString();
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "request", "");
                if (request != null && request.Length > 0)
                {
                    n.InnerText = request;
                }
                else
                {
                    n.InnerText = Core.Request.Type._None.ToString();
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "check", "");
                xmlDoc.DocumentElement.AppendChild(n);
                System.Xml.XmlNode nparams = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "params", "");
                if (p != null)
                {
                    if (p.Length > 0)
                    {
                        System.Xml.XmlAttribute aParam;
                        for (int i = 0; i < p.Length; i++)
                        {
                            n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "p", "");
                            n.InnerText = p[i];
                            aParam = xmlDoc.CreateAttribute("index");
                            aParam.Value = Convert.ToString(i + 1);
                            n.Attributes.Append(aParam);
                            nparams.AppendChild(n);
                        }
                    }
                }
                xmlDoc.DocumentElement.AppendChild(nparams);
                return xmlDoc.OuterXml;
            }
            /// <summary>
            /// Same layout as the overload above, but writes params_ex, using each dictionary key
            /// as the index attribute, in the dictionary's enumeration order.
            /// </summary>
            private static string PrepareRequest(string id, string mainrequest, string request, Dictionary<string, string> Params)
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml("<rxml></rxml>");
                System.Xml.XmlNode n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "id", "");
                if (id != null)
                {
                    n.InnerText = id;
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "mainrequest", "");
                if (mainrequest != null && mainrequest.Length > 0)
                {
                    n.InnerText = mainrequest;
                }
                else
                {
                    n.InnerText = Core.Request.MainType._None.ToString();
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "request", "");
                if (request != null && request.Length > 0)
                {
                    n.InnerText = request;
                }
                else
                {
                    n.InnerText = Core.Request.Type._None.ToString();
                }
                xmlDoc.DocumentElement.AppendChild(n);
                n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "check", "");
                xmlDoc.DocumentElement.AppendChild(n);
                System.Xml.XmlNode nparams = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "params_ex", "");
                if (Params != null)
                {
                    if (Params.Count > 0)
                    {
                        System.Xml.XmlAttribute aParam;
                        foreach(KeyValuePair<string, string> param in Params)
                        {
                            n = xmlDoc.CreateNode(System.Xml.XmlNodeType.Element, "p", "");
                            n.InnerText = param.Value;
                            aParam = xmlDoc.CreateAttribute("index");
                            aParam.Value = param.Key;
                            n.Attributes.Append(aParam);
                            nparams.AppendChild(n);
                        }
                    }
                }
                xmlDoc.DocumentElement.AppendChild(nparams);
                return xmlDoc.OuterXml;
            }
        }
        /// <summary>
        /// Objekt das Parameter für einen Anfragestreng beinhaltet (Wird in Request verwendet)
        /// </summary>
        public sealed class RequestParams : Dictionary<int, string>
        {
            public override string ToString()
            {
                // Renders the pairs as "(1 - a)(2 - b)"; with no entries it returns null, not an
                // empty string.
                string sRetVal = null;
                foreach (int i in this.Keys)
                {
                    sRetVal += "(" + i + " - " + this[i] + ")";
                }
                return sRetVal;
            }

            /// <summary>
            /// Fügt Parameterwerte der Liste hinzu ohne Indices anzugeben. Indices werden ab Anzahl +1 hinzugefügt.
            /// </summary>
            /// <param name="values"></param>
            public void Add(params string[] values)
            {
                // Numbering continues at Count + 1: with keys 1 and 2 present, Add("c","d") adds
                // keys 3 and 4. If the existing keys are not 1..Count, such as keys 1 and 3, the
                // first new key 3 already exists and Dictionary.Add throws.
                if (values.Length == 0)
                    return;

                int i = this.Count + 1;
                for (int j = 0; j < values.Length; j++)
                {
                    Add(i, values[j]);
                    i++;
                }
            }
        }

        public sealed class RequestParamsEx : Dictionary<string, string>
        {
            public override string ToString()
            {
                string sRetVal = null;
                foreach (string i in this.Keys)
                {
                    sRetVal += "(" + i + " - " + this[i] + ")";
                }
                return sRetVal;
            }

            /// <summary>
            /// Returns false and an empty string when the key is absent. A null key makes
            /// TryGetValue throw; that exception is caught and handled the same way.
            /// </summary>
            public bool GetValueFromKey(string sKey, out string sDest)
            {
                try
                {
                    if (TryGetValue(sKey, out sDest))
                        return (true);
                }
                catch (Exception)
                {
                }
                sDest = "";
                return (false);
            }

            public bool GetValueFromKey(string sKey, out int iDest)
            {
                string sValue = "";
                iDest = 0;
                // Any conversion failure returns false with iDest 0, such as an empty or
                // non-numeric value or one outside the int range.
                if (GetValueFromKey(sKey, out sValue) == false)
                    return (false);

                try
                {
                    iDest = Convert.ToInt32(sValue);
                    return (true);
                }
                catch (Exception)
                    { }
                return (false);
            }

            public bool GetValueFromKey(string sKey, out long lDest)
            {
                string sValue = "";
                lDest = 0;
                // Same as the int overload, but converts to a long, so "5000000000" succeeds here
                // where it fails there.
                if (GetValueFromKey(sKey, out sValue) == false)
                    return (false);

                try
                {
                    lDest = Convert.ToInt64(sValue);
                    return (true);
                }
                catch (Exception)
                    { }
                return (false);
            }

            /// <summary>
            /// Treats the stored value as XML and deserializes it into ObjType with XmlSerializer.
            /// A missing key, a failed deserialization or a null result all return null.
            /// </summary>
            public object GetValueAsObjectFromKey(string sKey, Type ObjType)
            {
                string sValue = "";
                if (GetValueFromKey(sKey, out sValue) == false)
                    return (null);

                try
                {
                    StringReader reader = new StringReader(sValue);
                    XmlSerializer serializer = new XmlSerializer(ObjType);

                    object obj = serializer.Deserialize(reader);
                    if (obj != null)
                        return (obj);
                }
                catch
                {
                }
                return (null);
            }
		}
	}
}
