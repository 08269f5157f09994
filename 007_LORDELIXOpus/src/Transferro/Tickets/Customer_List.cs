/*
 * Stores customers as Customer_KVP pairs in insertion order, with a parallel Keys list maintained
 * by Add and Remove(int), and raises the parameterless OnListChanged on each successful change.
 * Clone builds a new list of new Customer objects and adds each customer's contacts again through
 * Add.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Transferro.Tickets {
    [Serializable]
    public sealed class Customer_List : List<Customer_KVP> {
        public event ListChangedDelegate OnListChanged;

        public delegate void ListChangedDelegate();

        public List<int> Keys = new List<int>();

        public Customer_List() {
            this.Keys = new List<int>();
        }

        public bool ContainsKey(int key) {
            return this.Keys.Contains(key);
        }

        public bool ContainsValue(Customer value) {
            foreach (Customer_KVP data in this) {
                if (data.Value == value) {
                    return true;
                }
            }
            return false;
        }

        public Customer GetValue(int key) {
            foreach (Customer_KVP data in this) {
                if (data.Key == key) {
                    return data.Value;
                }
            }
            return null;
        }

        public void SetValue(int key, Customer value) {
            foreach (Customer_KVP data in this) {
                if (data.Key == key) {
                    data.Key = key;
                    data.Value = value;
                    if (this.OnListChanged != null) {
                        this.OnListChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Keys is updated before OnListChanged fires, so handlers already see ContainsKey(key) as
        /// false. Only the first matching entry is removed.
        /// </summary>
        public new void Remove(int key) {
            Customer_KVP rem = null;
            foreach (Customer_KVP data in this) {
                if (data.Key == key) {
                    rem = data;
                    break;
                }
            }

            if (rem != null) {
                base.Remove(rem);
                this.Keys.Remove(key);
                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }

        public void Add(int key, Customer value) {
            if (!this.Keys.Contains(key)) {
                base.Add(new Customer_KVP(key, value));
                this.Keys.Add(key);

                if (this.OnListChanged != null) {
                    this.OnListChanged();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list through Add instead of copying it, so the new list gets a fresh Keys
        /// index and no event handlers. Each contact is copied with Clone under its old key. For
        /// example, a customer with contacts 3 and 7 yields a new Customer whose Contacts holds
        /// keys 3 and 7 with cloned values.
        /// </summary>
        public Customer_List Clone() {
            Customer_List newCustomer_List = new Customer_List();
            Customer newCustomer;
            foreach (Customer_KVP data in this) {
                newCustomer = new Customer();
                newCustomer.HomeAdress = data.Value.HomeAdress;
                newCustomer.Kdnr_dh = data.Value.Kdnr_dh;
                // ObjectAction, a BaseClass member, is the only inherited value carried over here.
                newCustomer.ObjectAction = data.Value.ObjectAction;
                foreach (Contact_KVP data2 in data.Value.Contacts) {
                    newCustomer.Contacts.Add(data2.Key, (Contact)data2.Value.Clone());
                }
                newCustomer_List.Add(data.Key, newCustomer);
            }
            return newCustomer_List;
        }
    }
}
