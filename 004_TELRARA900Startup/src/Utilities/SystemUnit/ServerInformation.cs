/*
 * Finds the MAC addresses of the face-matching and broker servers, stores both addresses and the
 * mode in MainWindow's static fields, and saves them to the application settings. The face address
 * must belong to an up network interface on this machine. In master mode the broker MAC comes from
 * that local adapter, and in slave mode it is read from the broker's database. The MainWindow
 * globals set here are read elsewhere, for example by ServerConfiguration's rollback.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Npgsql;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900UtilityTool.Utility;


namespace TELRARA900Startup.Utilities.SystemUnit
{
    class ServerInformation
    {
        #region インスタンス生成

        private static ServerInformation instance;
        public static ServerInformation Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServerInformation();
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// faceIp should be a local IPv4 address. If no up interface has it, the check fails
        /// and nothing is saved. In master mode the broker is this machine. In slave mode
        /// the broker's MAC is read from its "BRK" database.
        /// </summary>
        public bool serverInformationCheck(string faceIp, string brokerIp, bool mFlag, ref string emsg)
        {
            bool ret = false;

            string brkMac = string.Empty;
            string faceMac = string.Empty;

            // Any failure of the lookup is reported with the same fixed text, which replaces emsg.
            if (!serverMacAddressGet(faceIp, ref faceMac, ref emsg))
            {
                emsg = "Mac Address Error!";
                return ret;
            }

            // slave
            if (!mFlag)
            {
                if (!Utility.Instance.ipV4AddressCheck(brokerIp, false))
                {
                    emsg = TELRARA900Startup.Properties.Resources.dmsg0302;
                    return ret;
                }
                // Here emsg keeps the message set by brokerServerMacAddressGet.
                if (!brokerServerMacAddressGet(brokerIp, ref brkMac, ref emsg))
                {
                    return ret;
                }
            }
            else
            {
                // The brokerIp argument is replaced, so in master mode it is neither validated nor
                // used.
                brokerIp = faceIp;
                brkMac = faceMac;
            }

            // グローバル変数にセットする
            TELRARA900Startup.MainWindow.strBrokerIpAddress = brokerIp;
            TELRARA900Startup.MainWindow.strBrokerMacAddress = brkMac;
            TELRARA900Startup.MainWindow.strFaceMatchIpAddress = faceIp;
            TELRARA900Startup.MainWindow.strFaceMatchMacAddress = faceMac;
            TELRARA900Startup.MainWindow.bMasterMode = mFlag;

            easyServerInfoSave(brokerIp, brkMac, faceIp, faceMac, mFlag);

            ret = true;

            return ret;
        }

        private bool serverMacAddressGet(string checkipa, ref string mac, ref string emsg)
        {
            bool ret = false;

            string IPstr = string.Empty;

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in adapters)
            {
                if (adapter.OperationalStatus == OperationalStatus.Up)
                {
                    IPstr = string.Empty;

                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    UnicastIPAddressInformationCollection unicastIPAddressInformationCollection = properties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation unicastIPAddressInformation in unicastIPAddressInformationCollection)
                    {
                        if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            IPstr = unicastIPAddressInformation.Address.ToString();
                            if (IPstr == checkipa)
                            {
                                PhysicalAddress address = adapter.GetPhysicalAddress();
                                // PhysicalAddress.ToString gives uppercase hex without separators,
                                // such as "001A2B3C4D5E", the same form macAddressSet produces.
                                mac = address.ToString();
                                return true;
                            }
                        }
                    }
                }
            }

            return ret;

        }

        private bool brokerServerMacAddressGet(string brkip, ref string brkmac, ref string emsg)
        {
            bool ret = false;
            const string dbName = "BRK";
            NpgsqlConnection conn = null;

            try
            {
                // The connection is made to the BRK database on the broker host.
                if (!DbConnect.Instance.ConnectPostgre(brkip, dbName, ref conn, true))
                {
                    emsg = "Connect Error !";
                }
                else if (!DbServerInfo.Instance.brokerMacGet(conn, ref brkmac))
                {
                    emsg = "Database Read Error!";
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }
            // Closed whether the read succeeded, failed or threw.
            if (conn != null)
            {
                DbConnect.Instance.ClosePostgre(conn);
            }
            return ret;
        }

        /// <summary>
        /// Keeps the server addresses and the mode in the settings for the next start.
        /// </summary>
        public void easyServerInfoSave(string brkIp, string brkMac, string fmIp, string fmMac, bool mFlag)
        {
            TELRARA900Startup.Properties.Settings.Default.BROKER_IPA = brkIp;
            TELRARA900Startup.Properties.Settings.Default.BROKER_MAC = brkMac;
            TELRARA900Startup.Properties.Settings.Default.FACEMATCH_IPA = fmIp;
            TELRARA900Startup.Properties.Settings.Default.FACEMATCH_MAC = fmMac;
            TELRARA900Startup.Properties.Settings.Default.MASTER_INSTALL = mFlag;
            // The five assignments change the settings only in memory, and Save writes them so
            // they survive a restart.
            TELRARA900Startup.Properties.Settings.Default.Save();
        }
    }
}
