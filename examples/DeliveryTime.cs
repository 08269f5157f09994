using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using LORDELIX.Opus.DeliveryTimeSettings;
using LORDELIX.Opus.Nucleus;
using LORDELIX.Opus.Nucleus.WebService;

namespace LORDELIX.Examples
{
    using Service = LORDELIX.Opus.Nucleus.WebService.Service;
    using Core = LORDELIX.Opus.Nucleus.Core;

    /// <summary>
    /// deliverytime &lt;serviceUrl&gt; &lt;user&gt; &lt;password&gt; &lt;kdnr&gt;: 007's delivery-time editor against the Opus
    /// web service, opened as the client shell does: it signs in (User/UserLogon), reads the user's language
    /// (User/UserSettings) and that language's texts (setting/languageTexts), and hands service, session, user
    /// and texts to frmDeliveryTimeSettings; the editor loads and saves its tables itself.
    /// </summary>
    static class DeliveryTime
    {
        const string ServiceName = "OpusGeminum";
        const int Timeout = 100000;

        public static int Run(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: Examples.exe deliverytime <serviceUrl> <user> <password> <kdnr>");
                return 2;
            }
            Service webService = new Service(null, Timeout);
            webService.Initialize(args[0], ServiceName);
            Exception error;
            string logon = webService.CallService(null, ServiceMethods.Request, Core.Request.MainType.User, Core.Request.Type.UserLogon, out error,
                args[1], Cypher.Hash.GetHashFromString(args[2], Cypher.Hash.HashAlgorithm.SHA512), Guid.NewGuid().ToString(), args[3], "DeliveryTimeSettings");
            if (logon == null)
            {
                Console.Error.WriteLine("sign-in failed: " + error.Message);
                return 1;
            }
            string uid = Coding.Response.Get_Parameter(logon, 1);
            int userId = Convert.ToInt32(Coding.Response.Get_Parameter(logon, 3));

            int language = 0;
            string settings = webService.CallService(uid, ServiceMethods.Request, Core.Request.MainType.User, Core.Request.Type.UserSettings, out error, userId.ToString());
            if (settings != null)
                foreach (DataRow row in Coding.Response.Get_DataSet(settings).Tables[0].Rows)
                    language = Convert.ToInt32(row["language"]);
            Hashtable texts = new Hashtable();
            string answer = webService.CallService(uid, ServiceMethods.Request, Core.Request.MainType.setting, Core.Request.Type.languageTexts, out error, language.ToString(), "False");
            if (answer != null)
                foreach (DataRow row in Coding.Response.Get_DataSet(answer).Tables[0].Rows)
                    texts[row["key"].ToString()] = row["text"].ToString();

            // Application.Run disposes the form when it closes.
            Application.Run(new frmDeliveryTimeSettings(args[0], ServiceName, uid, userId, language, texts, null, Timeout));
            webService.CallService(uid, ServiceMethods.Request, Core.Request.MainType.Users, Core.Request.Type.LogOff, out error);
            return 0;
        }
    }
}
