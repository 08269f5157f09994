/*
 * Defines the command numbers the server side switches on, and a serializable message that carries
 * one command, a message type, a text and extra string arguments.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.ServerCommunication
{
    public class ServerCommands
    {
        public ServerCommands() { }

        public enum Commands
        {
            _None = 0,
            ShutDown = 1,
            GetCountClient = 2,
            GetCountCompile = 3,
            GetCountBurn = 4,
            GetCountDownload = 5,
            GetCountUpload = 6,
            GetUser = 7,
        }


        
    }

    /// <summary>
    /// AddData is written to XML as one AddDataList element holding an AddData element per string,
    /// and it starts empty rather than null.
    /// </summary>
    [Serializable]
    public class ServerCom : BaseClass
    {
        public ServerCommands.Commands Command;
        public MessageTypes CommandLine;
        public string Message;
        [XmlArray("AddDataList")]
        [XmlArrayItem("AddData")]
        public List<string> AddData = new List<string>();
    }
}
