/*
 * Holds one table cell as a tagged value: the last SetData overload called sets the current type,
 * and only the matching TryGetData overload hands the value back. The CSV, DHT, DataTable and
 * Excel readers all store strings, and the writers ask for strings back.
 */
using System;

using LORDELIX.Logging;
namespace LORDELIX.TableConvLib
{
    public class CDataItem
    {
        public enum ItemType { TString, TInteger, TDouble, TFloat };

        /// <summary>
        /// A new item has type TString (the enum's first value) and an empty string, so reading it
        /// as text succeeds.
        /// </summary>
        private ItemType m_CurrentType;
        public ItemType GetCurrentType() {return m_CurrentType; }
        
        private String  m_sDataText = "";
        private int     m_iDataInteger = 0;
        private double  m_dDataDouble = 0.0;
        private float   m_fDataFloat = 0.0f;

        /// <summary>
        /// Setting a value changes the tag but leaves the other fields' old values in place. Those
        /// values are not returned while the tag differs.
        /// </summary>
        public void SetData(String  sData) { m_CurrentType = ItemType.TString;  m_sDataText = sData; }
        public void SetData(int     iData) { m_CurrentType = ItemType.TInteger; m_iDataInteger = iData; }
        public void SetData(double  dData) { m_CurrentType = ItemType.TDouble;  m_dDataDouble = dData; }
        public void SetData(float   fData) { m_CurrentType = ItemType.TFloat;   m_fDataFloat = fData; }

        /// <summary>
        /// On a type mismatch, each overload logs at SPAM level, asserts, returns false and leaves
        /// the destination unchanged.
        /// </summary>
        public bool TryGetData(ref String sDest) { if (m_CurrentType != ItemType.TString) {CDHTraceEx.Log(CDHTraceEx.TraceLevel.SPAM, "CDataItem", "m_CurrentType != ItemType.TString");    CDHTraceEx.Assert(false);return false;} sDest = m_sDataText; return true;}
        public bool TryGetData(ref int iDest) { if (m_CurrentType != ItemType.TInteger) {CDHTraceEx.Log(CDHTraceEx.TraceLevel.SPAM, "CDataItem", "m_CurrentType != ItemType.TInteger");CDHTraceEx.Assert(false);return false;} iDest = m_iDataInteger; return true;}
        public bool TryGetData(ref double dDest) { if (m_CurrentType != ItemType.TDouble) {CDHTraceEx.Log(CDHTraceEx.TraceLevel.SPAM, "CDataItem", "m_CurrentType != ItemType.TDouble");CDHTraceEx.Assert(false);return false;} dDest = m_dDataDouble; return true;}
        public bool TryGetData(ref float fDest) { if (m_CurrentType != ItemType.TFloat) {CDHTraceEx.Log(CDHTraceEx.TraceLevel.SPAM, "CDataItem", "m_CurrentType != ItemType.TFloat");CDHTraceEx.Assert(false);return false;} fDest = m_fDataFloat; return true;}

    }
}
