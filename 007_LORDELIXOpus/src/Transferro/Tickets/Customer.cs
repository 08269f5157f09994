/*
 * Pairs two int numbers, Kdnr_dh and HomeAdress, with the customer's Contact_List. Customer_List
 * stores customers under an int key and copies them field by field in Clone.
 */
using System;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public class Customer : BaseClass {
        public Customer() {

        }

        /// <summary>
        /// Contacts starts as the empty list from the field initializer in both constructors.
        /// </summary>
        public Customer(int kdnr_dh, int adress) {
            this._kdnr_dh = kdnr_dh;
            this._adress = adress;
        }

        private int _kdnr_dh;
        private int _adress;

        [XmlArray("ContactList")]
        [XmlArrayItem("Contact")]
        private Contact_List _contacts = new Contact_List();

        #region Properties

        public int Kdnr_dh {
            get {
                return this._kdnr_dh;
            }
            set {
                this._kdnr_dh = value;
            }
        }

        public int HomeAdress {
            get {
                return this._adress;
            }
            set {
                this._adress = value;
            }
        }

        [XmlArray("ContactList")]
        [XmlArrayItem("Contact")]
        public Contact_List Contacts {
            get {
                return this._contacts;
            }
            set {
                this._contacts = value;
            }
        }

        #endregion Properties
    }
}
