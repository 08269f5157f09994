/*
 * Carries one print request: a template string, the requesting user id, a print type, a list of
 * customer ids, and some flags and numbers that travel with it. It is a plain serializable data
 * holder. Each property reads and writes its own backing field with no checks, except Customers,
 * which never stores null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using static LORDELIX.Opus.Nucleus.Core.PrintTypes;

namespace LORDELIX.Opus.Transferro.Print
{
    [Serializable]
    public sealed class PrintContainer : BaseClass
    {
        public PrintContainer() {}

        /// <summary>
        /// Sets only the template and the user; every other member keeps the field default shown
        /// below.
        /// </summary>
        public PrintContainer(string printTemplate, int userId) {
            _printTemplate = printTemplate;
            _userId = userId;
        }

        private string _printTemplate;

        public string PrintTemplate {
            get { return _printTemplate; }
            set { _printTemplate = value; }
        }

        private int _userId;

        public int UserId {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Defaults to true, so a request built by either constructor asks for a ticket unless a
        /// caller clears the flag.
        /// </summary>
        private bool _generateTicket = true;

        public bool GenerateTicket {
            get { return _generateTicket; }
            set { _generateTicket = value; }
        }

        /// <summary>
        /// Starts as a fixed constant string until a caller assigns another value.
        /// </summary>
        private string _stateIdent = "6D65C938-B5ED-4f26-B478-A32917110774";
        public string StateIdent {
            get { return _stateIdent; }
            set { _stateIdent = value; }
        }


		/// <summary>
		/// Starts at 0 rather than null, so HasValue is true on a new container; the same holds for
		/// Distribution_Version.
		/// </summary>
		private int? _distribution_strang = 0;
		public int? Distribution_Strang {
			get { return _distribution_strang ; }
			set { _distribution_strang = value; }
		}


		private int? _distribution_version = 0;
		public int? Distribution_Version {
			get { return _distribution_version ; }
			set { _distribution_version = value; }
		}


        private PrintType _printType;
        public PrintType PrintType {
            get { return _printType; }
            set { _printType = value; }
        }

        [XmlArray("Customers")]
        [XmlArrayItem("Customer")]
        private List<int> _customers = new List<int>();

        [XmlArrayItem("Customer")]
        [XmlArray("Customers")]
        public List<int> Customers {
            get { return _customers; }
            // A null assignment is replaced by a new empty list, so callers can add to Customers
            // without a null check.
            set
            {
                if (value == null) _customers = new List<int>();
                else _customers = value;
            } 
        }
    }
}
