using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LORDELIX.Opus.ServerCom;
using LORDELIX.Opus.ServerCom.Server_Requests;
using LORDELIX.Tests.OpusServer;
using PatternCore = LORDELIX.Opus.Minor.Pattern.Core;
using PrintCore = LORDELIX.Opus.Minor.PrintLetter.Core;
using ToolsCore = LORDELIX.Opus.Minor.Tools.Core;

namespace LORDELIX.Tests.OpusMinor008
{
    /// <summary>
    /// The client shell's part for the tests: the hubs' events answer with the session signed in at the
    /// server stand-in; tool tips and sounds are recorded.
    /// </summary>
    internal static class Host
    {
        static bool _wired;
        static OpusServerFixture _server;
        public static string Uid;
        public static int Contact;
        public static bool Admin;
        public static readonly List<string> ToolTips = new List<string>();
        public static readonly List<string> Sounds = new List<string>();
        public static string ApplicationPath = System.IO.Path.GetTempPath();

        /// <summary>Signs in (admin: contact 1, dealer: contact 2) and points the hubs at this session.</summary>
        public static void SignIn(OpusServerFixture server, string user, string password, int kdnr, int contact, bool admin)
        {
            _server = server;
            // The uid returned here is what every hub hands out as the user identity.
            Uid = server.Logon(user, password, kdnr);
            Contact = contact;
            Admin = admin;
            ToolTips.Clear();
            Sounds.Clear();
            // The hubs' events are static and += adds up, so handlers are wired once; later
            // sign-ins only change the fields they read.
            if (_wired)
                return;
            _wired = true;
            PatternCore.GetUserIdentity += () => Uid;
            // Each call gets a new service from the fixture instead of sharing one.
            PatternCore.GetWebService += () => _server.NewService();
            PatternCore.OnShowToolTip += (type, caption, message) => ToolTips.Add(type + " " + caption + ": " + message);
            // Only the key "guid" is answered, with the contact; every other field reads 0.
            PatternCore.User.GetFieldInt += key => key == "guid" ? Contact : 0;
            PatternCore.User.UserIsAdmin += () => Admin;

            PrintCore.GetUserIdentity += () => Uid;
            PrintCore.GetWebService += () => _server.NewService();
            PrintCore.GetLoadedTexts += () => new Hashtable();
            PrintCore.OnShowToolTip += (type, caption, message) => ToolTips.Add(type + " " + caption + ": " + message);
            // Every sound counts as played.
            PrintCore.OnPlaySound += sound => { Sounds.Add(sound); return true; };
            PrintCore.User.GetFieldInt += key => key == "guid" ? Contact : 0;

            ToolsCore.GetUserIdentity += () => Uid;
            ToolsCore.GetWebService += () => _server.NewService();
            ToolsCore.OnShowToolTip += (type, caption, message) => ToolTips.Add(type + " " + caption + ": " + message);
            ToolsCore.GetApplicationPath += () => ApplicationPath;
            ToolsCore.GetUploadBytes += () => 40000;
            ToolsCore.User.GetFieldInt += key => key == "guid" ? Contact : 0;
            ToolsCore.User.UserIsAdmin += () => Admin;
        }

        /// <summary>One SQL statement through the tunnel, as the signed-in user.</summary>
        public static DataTable Sql(string sql, params object[] values)
        {
            // Goes through the same request tunnel as the client, as the user behind Uid.
            var com = new Communication(Uid) { WebService = _server.NewService() };
            ServerRequest sr = com.CreateServerRequest();
            RequestObject ro = sr.CreateRequestObject(sql);
            // Values bind to @p0, @p1, ... in order; int values as Int32, everything else as
            // String.
            for (int i = 0; i < values.Length; i++)
                ro.AddSQLParameter("@p" + i, values[i] is int ? DbType.Int32 : DbType.String, values[i]);
            sr.AddRequestObject(ro);
            RequestObject reply = com.Response_Get(sr).RequestObjects[0];
            // A server error is thrown with its text; otherwise only the first table of the first
            // reply is returned, so the statement must yield one.
            if (reply.HasError)
                throw new InvalidOperationException(reply.Error);
            return reply.Result.Tables[0];
        }

        /// <summary>Runs WinForms code on its own STA thread.</summary>
        public static void Ui(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
            });
            // WinForms controls want a single-threaded apartment, which the test thread does not
            // promise.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // An exception from the body is rethrown on the test thread, with the original kept as
            // InnerException for its stack.
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>Handles window messages until the condition holds (or the time is up).</summary>
        public static bool Pump(Func<bool> until, int milliseconds = 20000)
        {
            // Defaults to 20 s; Pump(() => false, n) serves as a plain n ms wait that keeps
            // messages flowing.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (until())
                    return true;
                Thread.Sleep(10);
            }
            // One last check after the deadline, so a condition met during the final sleep still
            // counts.
            return until();
        }

        public static T Field<T>(object owner, string name)
        {
            // Reads designer fields by name; a name that does not exist makes GetField return null
            // and this call throw.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] args)
        {
            // Calls non-public handlers, such as button clicks, as if their event fired; args must
            // match the handler's parameters.
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }
    }
}
