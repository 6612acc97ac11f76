/*
 * Lets the user change the broker's IP address and pushes that change to each face-matching node,
 * to the database configuration and to the cameras. The node and camera tables passed in are
 * copied, and failures are collected in errtbl. Each remote step runs on a worker thread that
 * receives its arguments in an object array and writes its results back into the same array.
 * Meanwhile the UI thread blocks in a modal progress window. The worker closes that window through
 * the Dispatcher when it finishes, so the UI thread resumes only after the results are in place. A
 * changed MAC address is refused before any update starts.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using CydeRio.Utilities;
using TELRARA900UtilityTool.Utility;
using TELRARA900Startup.Utilities.SystemUnit;
using CydeRio.Utilities.DataBaseUnit;
using CydeRio.Utilities.DataTableUnit;
using CydeRio.Utilities.ProtocolUnit;

namespace CydeRio.SubWindows
{
    /// <summary>
    /// BrokerUpdate.xaml の相互作用ロジック
    /// </summary>
    public partial class BrokerUpdate : Window
    {
        /// <summary>
        /// Signature used to marshal waitDispOff onto the UI thread from a worker thread.
        /// </summary>
        private delegate void messageDelegate();

        private const int NODE_MODE_ADD = 0;
        private const int NODE_MODE_EDIT = 1;

        /// <summary>
        /// Set by a worker when the broker's own database updates fail; BrokerNodeUpdate checks it
        /// after each node to stop the loop early.
        /// </summary>
        private bool unConnectMaster = false;
        /// <summary>
        /// Camera capability values from the last camera queried; both the camera worker and
        /// faceMatchingCameraUpdate write them.
        /// </summary>
        private bool bS2Camera = false;
        private bool bX265Camera = false;
        private string strS2Installid = string.Empty;

        private string strBrIpAddress = string.Empty; //current IP Address (before change IP Address)
        private string strBrMacAddress = string.Empty; //current MAC Address (before change MAC Address)
        private string strFmIpAddress = string.Empty;

        private int intUpdateMode = -1; // 0:same ip & mac , 1:same ip & diff mac , -1:ip change

        /// <summary>
        /// Private copies of the caller's node and camera tables, so lookups here never change the
        /// caller's tables.
        /// </summary>
        private DataTable nodetbl;
        private DataTable camtbl;
        /// <summary>
        /// Same columns as the node error table passed in, initialised empty; the AliveID of each
        /// failing node is added to it, and BrokerNodeUpdate judges overall success by it.
        /// </summary>
        public DataTable errtbl;

        private Thread thread;
        /// <summary>
        /// Written by every worker and read by the UI thread after the progress window closes; each
        /// remote operation reuses it for its result.
        /// </summary>
        private bool threadStatus = false;

        /// <summary>
        /// Modal progress window currently shown by waitDispOn; waitDispOff closes it.
        /// </summary>
        private ProcessMessageWindow MessageProc;

        /// <summary>
        /// The initial broker MAC is shown split into six two-character boxes only when it is
        /// non-null and passes macAddressCheck; the same value later serves as the only MAC that
        /// btnUpdate_Click accepts.
        /// </summary>
        public BrokerUpdate(DataTable nodeTable, DataTable cameraInfoTable, DataTable nodeErrorTable, string brkIpa, string brkMac)
        {
            this.InitializeComponent();
            strBrIpAddress = brkIpa;
            strBrMacAddress = brkMac;
            this.nodetbl = new DataTable();
            this.nodetbl = nodeTable.Copy();
            this.camtbl = new DataTable();
            this.camtbl = cameraInfoTable.Copy();
            errtbl = new DataTable();
            // Clone copies only the schema, so the error table starts with no rows, unlike the
            // Copy calls above.
            errtbl = nodeErrorTable.Clone();
            DTableCommon.Instance.dTableInit(errtbl);

            txtHost.Text = strBrIpAddress;
            // Substring offsets 0, 2, …, 10 assume a twelve-character MAC with no separators, for
            // example "0011223344AA" becomes "00", "11", "22", "33", "44", "AA".
            if (strBrMacAddress != null && Utility.Instance.macAddressCheck(strBrMacAddress, string.Empty))
            {
                txtMac1.Text = strBrMacAddress.Substring(0, 2);
                txtMac2.Text = strBrMacAddress.Substring(2, 2);
                txtMac3.Text = strBrMacAddress.Substring(4, 2);
                txtMac4.Text = strBrMacAddress.Substring(6, 2);
                txtMac5.Text = strBrMacAddress.Substring(8, 2);
                txtMac6.Text = strBrMacAddress.Substring(10, 2);
            }
            txtHost.Focus();

        }

        /// <summary>
        /// Pumps pending UI work so the main window repaints before a message box appears.
        /// </summary>
        private void ServerPageReDraw()
        {
            ViewControl.Instance.DoEvents();
        }

        /// <summary>
        /// Fills the MAC boxes in one of two ways: a selection dialog when the host box holds no
        /// valid IPv4 address, or a lookup against the typed address otherwise.
        /// </summary>
        private void btnMacSearch_Click(object sender, RoutedEventArgs e)
        {
            string macAddress = string.Empty;
            string ipAddress = string.Empty;

            // The boxes are cleared first, so a lookup that fails or is cancelled leaves them
            // empty rather than showing a stale address.
            txtMac1.Text = macAddress;
            txtMac2.Text = macAddress;
            txtMac3.Text = macAddress;
            txtMac4.Text = macAddress;
            txtMac5.Text = macAddress;
            txtMac6.Text = macAddress;

            if (!Utility.Instance.ipV4AddressCheck(txtHost.Text, false))
            {
                MacSellect msw = new MacSellect(string.Empty, string.Empty);
                msw.ShowDialog();
                // Only a status of 1 from the dialog fills the boxes; any other status keeps the
                // cleared boxes and the current host text.
                if (msw._macGetStatus == 1)
                {
                    macAddress = msw._macAddress;
                    ipAddress = msw._ipAddress;
                    txtMac1.Text = macAddress.Substring(0, 2);
                    txtMac2.Text = macAddress.Substring(2, 2);
                    txtMac3.Text = macAddress.Substring(4, 2);
                    txtMac4.Text = macAddress.Substring(6, 2);
                    txtMac5.Text = macAddress.Substring(8, 2);
                    txtMac6.Text = macAddress.Substring(10, 2);
                    txtHost.Text = ipAddress;
                }
                return;
            }

            // An empty result means the lookup failed, and the boxes stay empty.
            macAddress = macSearchSub(txtHost.Text);
            if (macAddress != string.Empty)
            {
                txtMac1.Text = macAddress.Substring(0, 2);
                txtMac2.Text = macAddress.Substring(2, 2);
                txtMac3.Text = macAddress.Substring(4, 2);
                txtMac4.Text = macAddress.Substring(6, 2);
                txtMac5.Text = macAddress.Substring(8, 2);
                txtMac6.Text = macAddress.Substring(10, 2);
            }
            return;
        }

        /// <summary>
        /// Runs the whole update in order: validation, duplicate-IP check, broker and node database
        /// updates, PostgreSQL reconfiguration, then the camera updates. Any early return keeps the
        /// window open.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            string itemIp = txtHost.Text;
            string itemIport = txtPort.Text;
            // The six boxes are concatenated without separators to match the format of
            // strBrMacAddress.
            string itemImac = txtMac1.Text + txtMac2.Text + txtMac3.Text + txtMac4.Text + txtMac5.Text + txtMac6.Text;
            string emsg = string.Empty;

            if (!Utility.Instance.ipV4AddressCheck(itemIp)) return;
            if (!Utility.Instance.macAddressCheck(itemImac, string.Empty, true)) return;

            // Past this check the MAC always equals the current one, so the mode below is 0 when
            // the IP is unchanged and -1 when it differs.
            if (itemImac != strBrMacAddress)
            {
                //----change mac address is not allowed----
                emsg = Properties.Resources.dmsg4225 + Environment.NewLine + Properties.Resources.dmsg6018;
                MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
                //----change mac address is not allowed----
            }

            // ipV4AddressSameCheck is used instead of string equality so that the IP comparison
            // goes through the utility's own address check.
            if (Utility.Instance.ipV4AddressSameCheck(itemIp, strBrIpAddress))
            {
                intUpdateMode = (itemImac == strBrMacAddress) ? 0 : 1;
            }
            else
            {
                intUpdateMode = -1; // IP address change
            }
            // Mode 0 (same IP and MAC) only shows an information message and closes without
            // touching any node; every other mode takes the default branch.
            switch (intUpdateMode)
            {
                case NODE_MODE_ADD:
                    //----add mode----
                    MessageBox.Show(Properties.Resources.dmsg0101, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                //----add mode----

                default:
                    //----edit mode----
                    strFmIpAddress = strBrIpAddress; // current face matching ip address

                    //----fm same ip check (begin)----
                    if (!otherNodeIpSameCheck(strFmIpAddress, itemIp, ref emsg))
                    {
                        MessageBox.Show(emsg, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    //----fm same ip check (end)----
                    

                    if (!BrokerNodeUpdate(itemIp, itemIport, itemImac)) // server parameter update
                    {
                        // Broker or node database updates failed; the window stays open, and
                        // PostgreSQL and camera updates are skipped.
                        ServerPageReDraw();
                        MessageBox.Show(Properties.Resources.msg0124, Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    //-- postgreSQL configuration-set ins (begin) --
                    this.postgreConfigurationSet(itemIp);
                    // Runs only after the node updates succeed: the new IP is appended to the
                    // PostgreSQL configuration and the server is restarted before the cameras are
                    // contacted. A camera failure below does not undo this step.
                    this.postgreRestart();
                    //-- postgreSQL configuration-set ins (end) --


                    if (!faceMatchingCameraUpdate(itemIp, ref emsg)) // ServerIP Setting Update
                    {
                        // Camera failures only produce a warning; the window still closes
                        // afterwards, as in the success case.
                        ServerPageReDraw();
                        MessageBox.Show(emsg + Environment.NewLine + Properties.Resources.dmsg6011, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        ServerPageReDraw();
                        MessageBox.Show(Properties.Resources.dmsg0104 + Environment.NewLine + Properties.Resources.dmsg6011, Properties.Resources.dmsg0010, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    break;

                //----edit mode----
            }

            // Reached after mode 0 or after the camera step, whatever its result.
            this.Close();
        }

        //-- postgreSQL configuration-set ins (begin) --
        private void postgreConfigurationSet(string faceIp)
        {
            // Passes the new broker IP to InstallStart's postgreConfigAppend.
            InstallStart.Instance.postgreConfigAppend(faceIp);
        }

        private void postgreRestart()
        {
            // Must follow postgreConfigurationSet so the restarted server reads the appended
            // configuration.
            InstallStart.Instance.postgreRestart();
        }
        //-- postgreSQL configuration-set ins (end) --


        private bool faceMatchingIpSameCheck(long aid, string updateFmIp, ref string emsg)
        {
            bool bRes = true;
            DataRow[] selRowsA = nodetbl.Select("NodeType=1");
            foreach (DataRow selRowA in selRowsA)
            {
                string chkIp = (string)selRowA["IPA"];
                if (Utility.Instance.ipV4AddressSameCheck(updateFmIp, chkIp))
                {
                    long fmAid = (long)selRowA["AliveID"];
                    if ((aid != fmAid) && (fmAid != -1))
                    {
                        emsg = Properties.Resources.dmsg6022;
                        bRes = false;
                        break;
                    }
                }
            }
            return bRes;
        }


        /// <summary>
        /// Finds the AliveID of the face-matching row at the current address, or -1 if none
        /// matches, and then runs the duplicate check with that ID. With -1, any other row already
        /// holding the new IP blocks the change.
        /// </summary>
        private bool otherNodeIpSameCheck(string fmIp, string updateFmIp, ref string emsg)
        {
            bool bRes = false;
            long Aid = -1;

            DataRow[] selRowsA = nodetbl.Select("NodeType=1");
            foreach (DataRow selRowA in selRowsA)
            {
                string chkIp = (string)selRowA["IPA"];
                if (Utility.Instance.ipV4AddressSameCheck(fmIp, chkIp))
                {
                    Aid = (long)selRowA["AliveID"];
                    break;
                }
            }

            bRes = faceMatchingIpSameCheck(Aid, updateFmIp, ref emsg);

            return bRes;
        }



        /// <summary>
        /// Updates every face-matching node one at a time on worker threads. A node whose IP equals
        /// the current broker IP is handled as the master, with the broker's own records. Only the
        /// first broker row's AliveID is used, or -1 if there is none.
        /// </summary>
        private bool BrokerNodeUpdate(string updateBrkIp, string updateBrkPort, string updateBrkMac)
        {
            bool bRes = false;

            string itemBrkIp = strBrIpAddress;
            string itemBrkMac = strBrMacAddress;
            long brkAid = -1;

            DataRow[] selRowsBrk = nodetbl.Select("NodeType=0");
            foreach (DataRow selRowBrk in selRowsBrk)
            {
                brkAid = (long)selRowBrk["AliveID"];
                break;
            }

            string itemFmIp = string.Empty;
            // Stays empty for every node; for the master node serverConfigurationUpdate replaces
            // it with the new broker MAC.
            string itemFmMac = string.Empty;
            long fmAid = -1;
            short itemNodeNo = -1;

            unConnectMaster = false;

            //--- update fmip only ---
            DataRow[] selRowsFm = nodetbl.Select("NodeType=1");
            foreach (DataRow selRowFm in selRowsFm)
            {

                itemFmIp = (string)selRowFm["IPA"];
                fmAid = (long)selRowFm["AliveID"];
                itemNodeNo = (short)selRowFm["NodeTypeNo"];

                //---screen string set---
                bool mFlag = Utility.Instance.ipV4AddressSameCheck(itemBrkIp, itemFmIp);
                string doingMassage = string.Empty;
                if (mFlag)
                {
                    doingMassage += Properties.Resources.msg0300 + ", ";
                }
                doingMassage += Properties.Resources.msg0301 + itemNodeNo.ToString() + " " + Properties.Resources.msg0203;
                //---screen string set---

                bRes = serverConfigurationUpdateSub(brkAid, itemBrkIp, itemBrkMac, updateBrkIp, updateBrkMac,
                                                    fmAid, itemFmIp, itemFmMac, itemNodeNo, mFlag, intUpdateMode, doingMassage);

                // A failure of the broker's own records ends the loop; nodes not yet processed are
                // not updated.
                if (unConnectMaster) return bRes;
            }

            // Per-node results are overwritten here, so the outcome depends only on whether any
            // node was recorded in errtbl.
            bRes = !DtNodeErrorTable.Instance.nodeErrorCheck(errtbl);

            return bRes;
        }

        /// <summary>
        /// Blocks the UI thread in the progress window until the worker closes it, then reads the
        /// result slot. The array layout must match the indexes that
        /// serverConfigurationUpdateExecute reads.
        /// </summary>
        private bool serverConfigurationUpdateSub(long brokerId, string brokerIp, string brokerMac,
                                                    string updateBrkIp, string updateBrkMac,
                                                    long faceId, string faceIp, string faceMac, short nodeNo,
                                                    bool mFlag, int upMode, string doingMessage)
        {
            bool bRes = true;
            object[] arg = { brokerId, brokerIp, brokerMac,
                            updateBrkIp, updateBrkMac,
                            faceId, faceIp, faceMac, nodeNo, mFlag, upMode, bRes };

            // Index of bRes in arg, the slot the worker overwrites with its result.
            const int RES_FLG = 11;

            this.thread = new Thread(new ParameterizedThreadStart(this.serverConfigurationUpdateExecute));
            this.thread.Start(arg);
            // ShowDialog returns only after the worker calls waitDispOffByThread, so the reads
            // below see the worker's writes.
            this.waitDispOn(doingMessage);

            bRes = (bool)arg[RES_FLG];
            // threadStatus is also set by the worker; false from either source gives false.
            if (!this.threadStatus) bRes = false;

            this.thread = null;

            return bRes;
        }

        /// <summary>
        /// Worker-thread entry point. It unpacks the eleven arguments in the order
        /// serverConfigurationUpdateSub packed them, runs the update, stores the result in slot 11
        /// and threadStatus, and always closes the progress window.
        /// </summary>
        private void serverConfigurationUpdateExecute(object args)
        {
            object[] array = ((object[])args);
            long brokerId = (long)array[0];
            string brokerIp = (string)array[1];
            string brokerMac = (string)array[2];
            string updateBrkIp = (string)array[3];
            string updateBrkMac = (string)array[4];
            long faceId = (long)array[5];
            string faceIp = (string)array[6];
            string faceMac = (string)array[7];
            short nodeNo = (short)array[8];
            bool isMaster = (bool)array[9];
            int upMode = (int)array[10]; // 0:same ip/mac , 1:same IP & diff MAC , -1:ip change

            bool res = serverConfigurationUpdate(brokerId, brokerIp, brokerMac,
                                                        updateBrkIp, updateBrkMac,
                                                        faceId, faceIp, faceMac, nodeNo, isMaster, upMode);

            array[11] = res;
            threadStatus = res;

            this.waitDispOffByThread();
        }

        /// <summary>
        /// For the master node, the broker's parameter and alive-monitoring records are updated
        /// first, through the old broker IP. Either failure marks the broker in errtbl, sets
        /// unConnectMaster, and skips the face-matching steps. Afterwards the node's own IP and MAC
        /// are replaced with the new broker values, because it shares the broker's host.
        /// </summary>
        private bool serverConfigurationUpdate(long brokerId, string brokerIp, string brokerMac,string updateBrkIp, string updateBrkMac,
                                                    long faceId, string faceIp, string faceMac, short nodeNo, bool isMaster,int upMode)
        {
            bool bRes = true;
            string connIp = string.Empty;

            if (isMaster)
            {
                //----parameter info update(for broker)----
                if (!brokerParamaterInfoUpdateToDB(brokerIp, updateBrkIp, updateBrkMac, brokerId))
                {
                    bRes = false;
                    DtNodeErrorTable.Instance.nodeErrorTableAdd(errtbl, brokerId);
                    unConnectMaster = true;
                    return bRes;
                }
                //----parameter info update(for broker)----

                //----alive monitoring info update(for broker)----
                if (!aliveMonitoringInfoUpdateToDB(brokerIp, brokerId, updateBrkIp, 0))
                {
                    bRes = false;
                    DtNodeErrorTable.Instance.nodeErrorTableAdd(errtbl, brokerId);
                    unConnectMaster = true;
                    return bRes;
                }
                //----alive monitoring info update(for broker)----

                connIp = brokerIp;
                faceIp = updateBrkIp;
                faceMac = updateBrkMac;
            }
            else
            {
                // Non-master nodes are reached at their own current address.
                connIp = faceIp;
            }

            //----parameter info update(for face_matching and broker)----
            string msg = string.Empty;
            // A failure here is recorded in errtbl, but the alive-monitoring update below still
            // runs.
            if (!fmParameterInfoUpdateToDB(connIp, updateBrkIp, updateBrkMac, brokerId, faceIp, faceMac, faceId, nodeNo, ref msg))
            {
                bRes = false;
                DtNodeErrorTable.Instance.nodeErrorTableAdd(errtbl, faceId);
            }
            //----parameter info update(for face_matching and broker)----

            //----alive monitoring info update(for face_matching)----
            if (!aliveMonitoringInfoUpdateToDB(brokerIp, faceId, faceIp, 1, nodeNo))
            {
                bRes = false;

                DtNodeErrorTable.Instance.nodeErrorTableAdd(errtbl, faceId);
            }
            //----alive monitoring info update(for face_matching)----

            return bRes;
        }



        /// <summary>
        /// Forwards to DbAliveMonitoringInfo with the fixed string "80" added; this overload
        /// carries no node number and is used for the broker record.
        /// </summary>
        private bool aliveMonitoringInfoUpdateToDB(string connIp, long aid, string ipa, short type)
        {
            return (DbAliveMonitoringInfo.Instance.aliveMonitoringInfoUpdate(connIp, aid, ipa, "80", type));
        }

        /// <summary>
        /// Same as the overload above but passes the node number, used for face-matching records.
        /// </summary>
        private bool aliveMonitoringInfoUpdateToDB(string connIp, long aid, string ipa, short type, short no)
        {
            return (DbAliveMonitoringInfo.Instance.aliveMonitoringInfoUpdate(connIp, aid, ipa, "80", type, no));
        }

        private bool brokerParamaterInfoUpdateToDB(string connnIp, string brokerIp, string brokerMac, long brokerId)
        {
            // Passes 1 as the final argument for every broker update.
            bool bRes = DbParameterInfo.Instance.parameterInfoUpdateForBroker(connnIp, brokerIp, brokerMac, brokerId, 1);
            return bRes;
        }

        /// <summary>
        /// Returns false without doing anything; the update path uses the overload below.
        /// </summary>
        private bool fmParameterInfoUpdateToDB()
        {
            bool bRes = false;
            return bRes;
        }

        private bool fmParameterInfoUpdateToDB(string connIp, string brokerIp, string brokerMac, long brokerId,
                                                string faceIp, string faceMac, long faceId, short nodeNo, ref string emsg)
        {
            // On failure the callee can set emsg, which reaches serverConfigurationUpdate through
            // msg.
            bool bRes = DbParameterInfo.Instance.parameterInfoUpdateForFaceMatch(connIp, brokerIp, brokerMac, brokerId,
                                                                                faceIp, faceMac, faceId, nodeNo, ref emsg);
            return bRes;
        }

        /// <summary>
        /// Sends the new server IP to every camera whose AliveId matches the face-matching node at
        /// the old address. It returns true without contacting any camera when the addresses are
        /// string-equal, and false with an error text when no node row matches the old address.
        /// </summary>
        private bool faceMatchingCameraUpdate(string updateIp, ref string emsg)//ServerIp
        {
            bool bRes = false;
            short cntErr = 0;

            string nodeFmIp = strFmIpAddress;
            long nodeFmId = -1;

            if (nodeFmIp != updateIp)
            {
                DataRow[] selRows = nodetbl.Select("NodeType=1");
                foreach (DataRow selRow in selRows)
                {
                    string nodeIpa = (string)selRow["IPA"];
                    if (Utility.Instance.ipV4AddressSameCheck(nodeFmIp, nodeIpa))
                    {
                        nodeFmId = (long)selRow["AliveID"];
                        break;
                    }
                }
                if (nodeFmId == -1)
                {
                    emsg = "DataTable(node) error";
                    return bRes;
                }

                long chkAliveId = -1;
                string ipa = string.Empty;
                string port = string.Empty;
                string user = string.Empty;
                string pass = string.Empty;
                string mac = string.Empty;

                short nctCamCnt = 0;

                // Cameras are updated one at a time, each on its own worker thread with a numbered
                // progress text, for example "Cam2 updating..." for the second matching camera.
                foreach (DataRow camSelrow in camtbl.Rows)
                {
                    chkAliveId = (long)camSelrow["AliveId"];
                    if (chkAliveId == nodeFmId)
                    {
                        long camInfoId = (long)camSelrow["CamInfoId"];
                        ipa = (string)camSelrow["CamIpa"];
                        port = (string)camSelrow["CamPort"];
                        user = (string)camSelrow["CamUser"];
                        pass = (string)camSelrow["CamPass"];
                        mac = string.Empty;
                        string buffer = string.Empty;
                        bool s2flag = false;
                        string s2id = string.Empty;
                        bool x265flag = false;

                        emsg = string.Empty;

                        nctCamCnt++;
                        string doingMassage = string.Empty;
                        doingMassage += "Cam" + nctCamCnt.ToString() + " updating...";

                        // cntErr is passed by reference and accumulates across cameras, so a
                        // single failed camera makes the whole step fail.
                        if (cameraUpdateSub(ipa, port, user, pass, ref mac, ref buffer, ref s2flag, ref s2id, ref x265flag, ref emsg, ref cntErr, updateIp,  doingMassage))
                        {
                            bS2Camera = s2flag;
                            strS2Installid = s2id;
                            bX265Camera = x265flag;
                        }
                    }
                }

                // Individual camera messages are replaced by one combined message whenever at
                // least one camera failed.
                if (cntErr > 0)
                {
                    emsg = Properties.Resources.msg0903 + " " + Properties.Resources.msg0101 + Environment.NewLine + Properties.Resources.msg0124;
                }
                else
                {
                    bRes = true;
                }
            }
            else
            {
                bRes = true;
            }
            return bRes;
        }



        /// <summary>
        /// Uses the same thread and modal-window pattern as serverConfigurationUpdateSub. Slot 10
        /// of arg is read by the worker as its isOwn value, and slot 11 carries the new server IP.
        /// After the window closes, the flags, install ID and error count are copied back from the
        /// array.
        /// </summary>
        private bool cameraUpdateSub(string ipa, string port, string user, string pass,
                                            ref string mac, ref string buffer, ref bool s2flag, ref string s2id, ref bool x265flag,
                                            ref string emsg, ref short errcnt, string updateIp, string doingMessage)
        {
            bool bRes = false;
            object[] arg = { ipa, port, user, pass, mac, buffer, s2flag, s2id, emsg, errcnt, bRes, updateIp, x265flag };
            this.thread = new Thread(new ParameterizedThreadStart(this.cameraUpdateExecute));
            this.thread.Start(arg);
            this.waitDispOn(doingMessage);

            s2flag = (bool)arg[6];
            s2id = (string)arg[7];
            x265flag = (bool)arg[12];
            errcnt = (short)arg[9];
            // The camera worker always sets threadStatus to true when it finishes, so failures
            // show up only in errcnt.
            bRes = threadStatus;

            this.thread = null;

            return bRes;
        }


        /// <summary>
        /// Worker-thread entry point: reads the camera's MAC and capability flags, then pushes the
        /// new server IP only when that read succeeded. Either failure increments the error count
        /// that is written back to slot 9.
        /// </summary>
        private void cameraUpdateExecute(object args)
        {
            object[] array = ((object[])args);
            string ipa = (string)array[0];
            string port = (string)array[1];
            string user = (string)array[2];
            string pass = (string)array[3];
            string mac = (string)array[4];
            string buffer = (string)array[5];
            bool s2flag = (bool)array[6];
            string s2id = (string)array[7];
            string emsg = (string)array[8];
            short cntErr = (short)array[9];
            bool isOwn = (bool)array[10];
            string updateIp = (string)array[11];
            bool x265flag = (bool)array[12];

            if (cameraMacAddressGet(ipa, port, user, pass, ref mac, ref buffer, ref s2flag, ref s2id, ref x265flag, ref emsg))
            {
                bS2Camera = s2flag;
                bX265Camera = x265flag;
                strS2Installid = s2id;
                
                if (!updateFaceDataServerIp(ipa, port, user, pass, s2flag, s2id, updateIp, ref emsg))
                {
                    cntErr++;
                }
                    
            }
            else
            {
                cntErr++;
            }
            array[4] = mac;
            array[5] = buffer;
            array[6] = s2flag;
            array[7] = s2id;
            array[8] = emsg;
            array[9] = cntErr;
            // Set unconditionally, after the results are stored in the array and before the
            // progress window is closed.
            threadStatus = true;

            this.waitDispOffByThread();
        }

        private bool cameraMacAddressGet(string ipa, string port, string user, string pass,
                                            ref string mac, ref string buffer, ref bool s2flag, ref string s2id, ref bool x265flag, ref string emsg)
        {
            // Fills mac, buffer, the S2 and X265 flags and the S2 install ID from the camera
            // through camInterface.
            return (camInterface.Instance.cameraMacAddressGet(ipa, port, user, pass, ref mac, ref buffer, ref s2flag, ref s2id, ref x265flag, ref emsg));
        }

        private bool updateFaceDataServerIp(string ipa, string port, string user, string pass,
                                                        bool s2flag, string s2id, string updateIp, ref string emsg)
        {
            // camInterface takes user and password before address and port, so the arguments are
            // reordered here; "80" is passed as a fixed value.
            return (camInterface.Instance.updateFaceDataServerIp(user, pass, ipa, port, s2flag, s2id, updateIp, "80", ref emsg));
        }


        //---parameter check---
        private void txt_Changed(object sender, TextChangedEventArgs e)
        {
            // Shared handler for the input boxes. It keeps at most two characters after
            // charCheck16 filtering and moves focus across the MAC boxes once a box holds two
            // characters.
            TextBox sBox = (TextBox)sender;

            if (!string.IsNullOrEmpty(sBox.Text))
            {
                string test = charCheck2(sBox.Text);
                if (!string.IsNullOrEmpty(test))
                {
                    if (sBox.Text != test)
                    {
                        int caretIndex = sBox.CaretIndex;
                        // The caret moves back by the number of characters removed; for example, 3
                        // characters cleaned to 2 move a caret at 3 to 2.
                        caretIndex -= sBox.Text.Length - test.Length;
                        // Setting Text raises this handler again, but the text is then already
                        // clean, so it is left unchanged.
                        sBox.Text = test;
                        sBox.CaretIndex = caretIndex;
                    }
                }
                else
                {
                    sBox.Text = test;
                }
                if (test != null)
                {
                    if (test.Length == 2)
                    {
                        // txtMac6 has no successor, so focus stays there once it is full.
                        if (sBox == txtMac1) { txtMac2.Focus(); }
                        else if (sBox == txtMac2) { txtMac3.Focus(); }
                        else if (sBox == txtMac3) { txtMac4.Focus(); }
                        else if (sBox == txtMac4) { txtMac5.Focus(); }
                        else if (sBox == txtMac5) { txtMac6.Focus(); }
                    }
                }
            }
        }

        /// <summary>
        /// Truncates to the first two characters before filtering, so "ABC" is checked as "AB".
        /// </summary>
        private string charCheck2(string input)
        {
            string input2;
            if (input.Length > 2)
            {
                input2 = input.Substring(0, 2);
            }
            else
            {
                input2 = input;
            }
            string resString = Utility.Instance.charCheck16(input2);
            return resString;
        }
        //---parameter check---

        private string macSearchSub(string ipa)
        {
            // ipaddr is filled only to confirm that ParseAddress can parse the address; the worker
            // receives the string form.
            byte[] ipaddr = new byte[4];
            byte[] macaddr = new byte[6];

            string errMsg = string.Empty;
            string valMac = string.Empty;

            if (!Utility.Instance.ipV4AddressCheck(ipa)) return valMac;
            if (!ParseAddress.Instance.ipAddressGet(ipa, ref ipaddr)) return valMac;

            object[] arg = { ipa, macaddr, errMsg };
            this.thread = new Thread(new ParameterizedThreadStart(this.macSearchExecute));
            this.thread.Start(arg);
            // Blocks until macSearchExecute closes the progress window, so arg holds the worker's
            // result afterwards.
            this.waitDispOn(Properties.Resources.msg0202);
            macaddr = (byte[])arg[1];
            errMsg = (string)arg[2];

            // On any failure valMac stays empty, which callers treat as "no MAC found".
            if (threadStatus)
            {
                ParseAddress.Instance.macAddressSet(macaddr, ref valMac);
            }
            else
            {
                Console.WriteLine("MAC address Cannot get!!");
            }

            this.thread = null;

            return valMac;
        }

        /// <summary>
        /// Looks up the MAC for the address. threadStatus starts false and becomes true only for a
        /// result that formats to something other than twelve zeros. Exceptions are caught and
        /// their message stored in slot 2, so the progress window is always closed.
        /// </summary>
        private void macSearchExecute(object args)
        {
            object[] array = ((object[])args);
            string itemIpa = (string)array[0];
            byte[] mac = (byte[])array[1];
            string err = string.Empty;
            threadStatus = false;
            try
            {
                mac = TELRARA900UtilityTool.Utility.MacGet.Instance.getMacAddress(itemIpa);
                string chkMac = string.Empty;
                if (ParseAddress.Instance.macAddressSet(mac, ref chkMac))
                {
                    if (chkMac != "000000000000")
                    {
                        array[1] = mac;
                        threadStatus = true;
                    }
                }
            }
            catch (Exception er)
            {
                err = er.Message;
                array[2] = err;
            }
            this.waitDispOffByThread();
        }

        /// <summary>
        /// ShowDialog does not return until the window is closed, which is how the UI thread waits
        /// for a worker.
        /// </summary>
        private void waitDispOn(string msg)
        {
            MessageProc = new ProcessMessageWindow(msg);
            MessageProc.ShowDialog();
        }

        private void waitDispOffByThread()
        {
            try
            {
                // Invoke is synchronous, so the worker continues only after the UI thread has run
                // waitDispOff; exceptions are written to the console.
                this.Dispatcher.Invoke(new messageDelegate(this.waitDispOff), new object[0]);
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }
        }

        private void waitDispOff()
        {
            try
            {
                // Runs on the UI thread; exceptions from Close are written to the console and not
                // rethrown.
                MessageProc.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }
    }
}
