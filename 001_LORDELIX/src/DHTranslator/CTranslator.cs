/*
 * Sends text to a remote translation endpoint over HTTPS and returns the translations. Callers set
 * both languages first, then call either Translate overload. Each overload validates its input,
 * builds a percent-escaped form body, and hands it to GetResponseObject. GetResponseObject posts
 * the body, reads the reply and deserializes the JSON into TranslationResponse. When the request
 * fails, the single-text overload returns an empty string and the list overload returns its input
 * list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using LORDELIX.Logging;


namespace LORDELIX.DHTranslator
{
	public class CTranslator
	{
		private const String m_Url= "https://api-free.deepl.com/v2/translate";
		private const String m_AuthKey = "YOUR_DEEPL_AUTH_KEY";
		private String m_SourceLanguage;
		private String m_TargetLanguage;
		/// <summary>
		/// ServicePointManager settings are static, so constructing any instance switches every
		/// later request in the process to TLS 1.2 with Expect: 100-continue.
		/// </summary>
		public CTranslator()
		{
			// Set connection security level to TLS 1.2
			System.Net.ServicePointManager.Expect100Continue = true;
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
		}

        public void SetSourceLang(String sourcelanguage)
		{
            m_SourceLanguage = sourcelanguage;
        }
        public void SetTargetLang(String targetlanguage)
        {
            m_TargetLanguage = targetlanguage;
        }

        /// <summary>
        /// Returns an empty TranslationResponse with translations unset when the body is over the
        /// limit; errors from GetRequestStream or GetResponse are not caught here and reach the
        /// caller's catch.
        /// </summary>
        private TranslationResponse GetResponseObject(String postData)
		{
            TranslationResponse result = new TranslationResponse();

			// Convert POST data to a byte array.
			byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(postData);

			// Get size of translation input
			long dataSize = byteArray.Length;
			// The limit applies to the escaped body, and escaping makes it longer: the text "a b"
			// is sent as a%20b, which counts 5 bytes instead of 3.
			if (dataSize > 131072) // 128 KiB = 1024 * 128 = 131072 byte
			{
				CDHTraceEx.Log(1, nameof(CTranslator), "The value dataSize is greater than 128 kbit.");
				CDHTraceEx.Assert(false);
				return result;
			}	

			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(m_Url);
			// Set the Method property of the HttpWebRequest to POST.
			webRequest.Method = "POST";
			// Set the ContentType property of the Web request.
			webRequest.ContentType = "application/x-www-form-urlencoded";
			// Set the ContentLength property of the HttpWebRequest.
			webRequest.ContentLength = dataSize;

			// Write data to the request stream
			using (Stream webStream = webRequest.GetRequestStream())
			{
				webStream.Write(byteArray, 0, byteArray.Length);
			}

			// Get the response
			String responseFromServer;
			using (HttpWebResponse fileResponse = (HttpWebResponse)webRequest.GetResponse())
			using (StreamReader reader = new StreamReader(fileResponse.GetResponseStream()))
			{
				responseFromServer = reader.ReadToEnd();
			}
            result = JsonConvert.DeserializeObject<TranslationResponse>(responseFromServer);
			return result;
		}

		public String Translate(String textToTranslate)
		{
			if (String.IsNullOrEmpty(m_SourceLanguage) || String.IsNullOrEmpty(m_TargetLanguage) || String.IsNullOrEmpty(textToTranslate))
			{
				CDHTraceEx.Log(1, nameof(CTranslator), "At least one of the target values is Null or Empty.");
				CDHTraceEx.Log(1, nameof(CTranslator), "textToTranslate value: "+ textToTranslate);
				CDHTraceEx.Log(1, nameof(CTranslator), "m_SourceLanguage value: "+ m_SourceLanguage);
				CDHTraceEx.Log(1, nameof(CTranslator), "m_TargetLanguage value: "+ m_TargetLanguage);
				CDHTraceEx.Assert(false);
				return "";
			}

            try
            {
                String postData = "auth_key=" + Uri.EscapeDataString(m_AuthKey);
                postData += "&text=" + Uri.EscapeDataString(textToTranslate);
                postData += "&source_lang=" + Uri.EscapeDataString(m_SourceLanguage);
                postData += "&target_lang=" + Uri.EscapeDataString(m_TargetLanguage);

                TranslationResponse response = GetResponseObject(postData);

                // An oversized body gives a response with translations unset, and an empty list
                // has no index 0; both throw here and end in the catch, which returns an empty
                // string.
                return response.translations[0].text;
            }
            catch (Exception)
			{
				return "";	
			}		
		}

        public List<String> Translate(List<String> listTextToTranslate)
        {
			List<String> result = new List<String>();
            if (String.IsNullOrEmpty(m_SourceLanguage) || String.IsNullOrEmpty(m_TargetLanguage) || listTextToTranslate.Count == 0)
            {
                CDHTraceEx.Log(1, nameof(CTranslator), "At least one of the target values is Null or Empty.");
                CDHTraceEx.Log(1, nameof(CTranslator), "m_SourceLanguage value: " + m_SourceLanguage);
                CDHTraceEx.Log(1, nameof(CTranslator), "m_TargetLanguage value: " + m_TargetLanguage);
                CDHTraceEx.Log(1, nameof(CTranslator), "textToTranslate Range: " + listTextToTranslate);
                CDHTraceEx.Assert(false);
                return result;
            }

            try
            {
                String postData = "auth_key=" + Uri.EscapeDataString(m_AuthKey);
				// Each text is appended as its own repeated text field, so the whole list goes out
				// in one request and counts once against the size limit.
				for (int i = 0; i < listTextToTranslate.Count; i++)
				{
                    postData += "&text=" + Uri.EscapeDataString(listTextToTranslate[i]);
                }                
                postData += "&source_lang=" + Uri.EscapeDataString(m_SourceLanguage);
                postData += "&target_lang=" + Uri.EscapeDataString(m_TargetLanguage);

                TranslationResponse response = GetResponseObject(postData);
                // The result is built from the response alone, one entry per returned translation,
                // in response order.
                for (int i=0; i < response.translations.Count; i++)
				{
					result.Add(response.translations[i].text);
				}                
                return result;  
            }
            catch (Exception)
            {
				// On any failure in the try block, including an oversized body, the caller gets
				// back the untranslated input list itself.
				return listTextToTranslate;
			}
        }
		/// <summary>
		/// Only the translations array and each entry's text field are mapped; the deserializer
		/// ignores any other JSON fields.
		/// </summary>
		private class TranslationResponse
		{
			public List<Translation> translations { get; set; }
		}
		private class Translation
		{
			public String text { get; set; }
		}
    }
}
