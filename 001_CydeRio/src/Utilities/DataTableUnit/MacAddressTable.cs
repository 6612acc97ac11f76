/*
 * Sets up and fills a DataTable that pairs a MAC address with an IP address, both stored as
 * strings, through one shared instance; macTableRegist must run once on a table before
 * macTableAdd, which writes one row per call.
 */
using System;
using System.Data;

namespace CydeRio.Utilities.DataTableUnit
{
    class MacAddressTable
    {
        static MacAddressTable instance;
        public static MacAddressTable Instance
        {
            get
            {
                if (MacAddressTable.instance == null)
                {
                    MacAddressTable.instance = new MacAddressTable();
                }
                return MacAddressTable.instance;
            }
        }
        public const string MACTBL_MACADR = "MacAddress";
        public const string MACTBL_IPADR = "Ipa";
        public void macTableRegist(DataTable dt)
        {
            dt.Columns.Add(MACTBL_MACADR, typeof(string));
            dt.Columns.Add(MACTBL_IPADR, typeof(string));
            macTableInit(dt);
        }
        public void macTableInit(DataTable dt)
        {
            DTableCommon.Instance.dTableInit(dt);
        }
        /// <summary>
        /// Values are stored exactly as given, with no check on format here; any exception is
        /// handed to DTableCommon.dTableError and the method returns false.
        /// </summary>
        public bool macTableAdd(DataTable dt, string mac, string ipa)
        {
            bool blRtn = false;
            try
            {
                var newRow = dt.NewRow();
                newRow[MACTBL_MACADR] = mac;
                newRow[MACTBL_IPADR] = ipa;
                dt.Rows.Add(newRow);
                blRtn = true;
            }
            catch (Exception e)
            {
                DTableCommon.Instance.dTableError(e.Message);
            }
            return blRtn;
        }
    }
}
