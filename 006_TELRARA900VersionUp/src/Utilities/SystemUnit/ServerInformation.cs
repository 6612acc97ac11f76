using System;
using System.Net.NetworkInformation;
using System.Data.Sql;
using System.Data.SqlClient;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900UtilityTool.Utility;
using Npgsql;
using TELRARA900VersionUp.Utilities;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{ 
    /// <summary>
    /// Singleton pattern.
    /// </summary>
    class ServerInformation
    {
        /// <summary>
        /// Lazily created without locking, so two threads reading Instance at the same moment could
        /// each build an instance.
        /// </summary>
        static ServerInformation instance = null;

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

        /// <summary>
        /// 지정된 서버 IP를 가지는 Client의 Mac정보와 지정된 브로커 서버의 Mac정보를 확인 한다.
        /// </summary>
        /// <param name="faceIp">얼굴 매칭 IpAddress</param>
        /// <param name="brokerIp">브로커 IpAddress</param>
        /// <param name="mFlag">False:Client-Server, True:All In One</param>
        /// <param name="emsg">Error Message</param>
        /// <returns>True:정상체크, False:Error</returns>
        public bool serverInformationCheck(string faceIp, string brokerIp, bool mFlag, ref string emsg)
        {
            // When no active IPv4 adapter holds faceIp, the face matching MAC lookup fails and the
            // method returns false without saving.
            bool retBool = false;
            string brokerMac = string.Empty;            
            string faceMac = string.Empty;

            // 얼굴매칭 서버 정보 구하기.
            if (!serverMacAddressGet(faceIp, ref faceMac, ref emsg))
            {
                emsg = "Mac Address Error!";
                return retBool;
            }

            // 1. 다른 브로커 서버와 연결이 되었을 경우.
            if (!mFlag)
            {
                // 브로커IP Check.
                if (!Utility.Instance.ipV4AddressCheck(brokerIp, false))
                {
                    emsg = TELRARA900VersionUp.Properties.Resources.dmsg0302;
                    return retBool;
                }

                // Broker Mac Address Get
                if (!brokerServerMacAddressGet(brokerIp, ref brokerMac, ref emsg))
                {
                    return retBool;
                }
            }
            else     // 2. 얼굴매칭 Server와 브로커가 동일할 경우.
            {
                // In all-in-one mode the broker takes the face matching server's IP and MAC, so
                // the broker IP is never validated and no database connection is made.
                brokerIp = faceIp;
                brokerMac = faceMac;
            }
            
            // These statics are set only after every check has passed, so an early false return
            // leaves the previous MainWindow values untouched.
            MainWindow.strBrokerIpAddress = brokerIp;
            MainWindow.strBrokerMacAddress = brokerMac;
            MainWindow.strFaceMatchIpAddress = faceIp;
            MainWindow.strFaceMatchMacAddress = faceMac;
            MainWindow.bMasterMode = mFlag;

            // 서버정보저장.
            easyServerInfoSave(brokerIp, brokerMac, faceIp, faceMac, mFlag);

            retBool = true;

            return retBool;
        }

        /// <summary>
        /// 설정되어 있는 ipAddress를 검사하여 일치하는 Mac주소를 돌려준다.
        /// </summary>
        /// <param name="checkipa">체크할 ip주소</param>
        /// <param name="mac">일치하는 Mac주소</param>
        /// <param name="emsg">Error Message</param>
        /// <returns>true: 성공, false : 실패</returns>
        bool serverMacAddressGet(string checkipa, ref string mac, ref string emsg)
        {
            // Returns true on the first active adapter whose IPv4 address text equals checkipa
            // exactly, and leaves mac untouched when there is no match.
            bool retBool = false;

            // Adapter
            NetworkInterface[] netAdapters = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface netAdapter in netAdapters)
            {
                // Adapters that are down are skipped even when they carry the requested address.
                if (netAdapter.OperationalStatus == OperationalStatus.Up)
                {
                    string curip = string.Empty;

                    IPInterfaceProperties netAdapterProperties = netAdapter.GetIPProperties();
                    UnicastIPAddressInformationCollection uniCast = netAdapterProperties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation uni in uniCast)
                    {
                        // IPv4 주소만 확인한다.
                        if (uni.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            curip = uni.Address.ToString();
                            if (curip == checkipa)
                            {
                                // PhysicalAddress.ToString gives hex digits with no separators,
                                // for example "001122AABBCC".
                                PhysicalAddress physicaladdress = netAdapter.GetPhysicalAddress();
                                mac = physicaladdress.ToString();
                                return true;
                            }
                        }
                    }
                }
            }

            return retBool;
        }

        /// <summary>
        /// 브로커 서버의 Mac 주소를 구한다.
        /// </summary>
        /// <param name="brkip">브로커 서버 IP</param>
        /// <param name="brkmac">브로커 서버 mac</param>
        /// <param name="emsg">Error Message</param>
        /// <returns>true:Success, false:Error</returns>
        bool brokerServerMacAddressGet(string brkip, ref string brkmac, ref string emsg)
        {
            bool retBool = false;
            NpgsqlConnection pgsqlconn = null;

            try
            {
                // The broker's MAC is read from its database, so the broker server must be
                // reachable by PostgreSQL at brkip.
                if (!DbConnect.Instance.ConnectPostgre(brkip, "BRK", ref pgsqlconn, true))
                {
                    emsg = "Connect Error !";
                }
                else
                {
                    if (!DbServerInfo.Instance.brokerMacGet(pgsqlconn, ref brkmac))
                    {
                        emsg = "Database Read Error!";
                    }
                    else
                    {
                        retBool = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception's message replaces the fixed error texts, and the method returns
                // false.
                emsg = ex.Message;
            }
            // The close runs after the catch, so the connection is released on success, on failure
            // and after an exception.
            if (pgsqlconn != null) { DbConnect.Instance.ClosePostgre(pgsqlconn); }

            return retBool;

        }

        /// <summary>
        /// Broker 정보 및 얼굴매칭 서버 정보 저장
        /// </summary>
        /// <param name="brkIp">브로커 IP</param>
        /// <param name="brkMac">브로커 Mac</param>
        /// <param name="fmIp">얼굴매칭 IP</param>
        /// <param name="fmMac">얼굴매칭 Mac</param>
        public void easyServerInfoSave(string brkIp, string brkMac, string fmIp, string fmMac, bool mFlag)
        {
            TELRARA900VersionUp.Properties.Settings.Default.BROKER_IPA = brkIp;
            TELRARA900VersionUp.Properties.Settings.Default.BROKER_MAC = brkMac;
            TELRARA900VersionUp.Properties.Settings.Default.FACEMATCH_IPA = fmIp;
            TELRARA900VersionUp.Properties.Settings.Default.FACEMATCH_MAC = fmMac;
            TELRARA900VersionUp.Properties.Settings.Default.MASTER_INSTALL = mFlag;
            TELRARA900VersionUp.Properties.Settings.Default.Save();
        }
    }
}
