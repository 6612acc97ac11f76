/*
 * Reports whether any of a configured set of Windows services is active. serviceRunningCheck reads
 * faceProcname.txt from the working directory, and serviceNameGet turns each Proc1Name= to
 * Proc8Name= line into a service name. processStartCheck then maps each service's
 * ServiceController status to a code, and each result is logged. The PPS service from settings is
 * skipped until PpsEnableSet has succeeded once, which sets a static flag that processStartCheck
 * reads.
 */
using System;
using System.IO;
using System.Text;
using System.ServiceProcess;
using TELRARA900UtilityTool.Properties;

namespace TELRARA900UtilityTool.Utility
{
    class ServiceControl
    {
        #region private define
        const string FACE_PROC_FILE_PATH = "./";				// FaceProcfile path
        const string FACE_PROC_FILE_NAME = "faceProcname.txt";	// FaceProcfile Name

        const string PROC1_NAME = "Proc1Name";
        const string PROC2_NAME = "Proc2Name";
        const string PROC3_NAME = "Proc3Name";
        const string PROC4_NAME = "Proc4Name";
        const string PROC5_NAME = "Proc5Name";
        const string PROC6_NAME = "Proc6Name";
        const string PROC7_NAME = "Proc7Name";
        const string PROC8_NAME = "Proc8Name";
        #endregion

        #region private variable
        /// <summary>
        /// Static, so it is shared across all uses of the class. It is set only by PpsEnableSet and
        /// never cleared here.
        /// </summary>
        static bool bPpsEnable = false;
        #endregion

        #region singleton
        static ServiceControl instance = null;

        public static ServiceControl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServiceControl();
                }
                return instance;
            }
        }
        #endregion

        #region public method

        /// <summary>
        /// The flag is set whenever constructing a ServiceController for the configured name does
        /// not throw. The controller itself is discarded.
        /// </summary>
        public bool PpsEnableSet() {
            bool bRet = false;
            string procName = Settings.Default.PPS_TASK;

            try {
                new ServiceController( procName );
                bPpsEnable = true;
                return true;
            } catch ( Exception e ) {
                Console.WriteLine( e.Message );
                return bRet;
            }
        }

        public bool PpsEnableCheck() {
            return true;
        }
        #endregion

        #region Service control

        // ------------------------------------------------------------
        // Service name get
        // ------------------------------------------------------------
        string serviceNameGet( string buffer ) {
            // Recognizes only the eight fixed keys followed by "=", with a case-sensitive match.
            // quoteDelBuf then drops the first and last characters of the value, so
            // Proc3Name="Svc" gives Svc. Unrecognized lines give an empty string, which the caller
            // skips.
            string procname = string.Empty;

            try {
                if( buffer.StartsWith( PROC1_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC1_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC2_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC2_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC3_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC3_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC4_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC4_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC5_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC5_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC6_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC6_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC7_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC7_NAME.Length + 1 ) );
                else if( buffer.StartsWith( PROC8_NAME + "=" ) )
                    procname = Utility.Instance.quoteDelBuf( buffer.Substring( PROC8_NAME.Length + 1 ) );
            } catch ( Exception e ) { Console.WriteLine( e.Message ); }
            return procname;
        }

        // ------------------------------------------------------------
        // Start check about the specified process
        // Return 
        //          -1 : Not found
        //           1 : Start Pending
        //           2 : Running
        //           3 : Stop Pending
        //           4 : Stopped
        //           5 : Pause Pending
        //           6 : Paused
        //           7 : Continue Pending
        // ------------------------------------------------------------
        public int processStartCheck( string procname ) {
            // These codes are this method's own numbering and do not equal the integer values of
            // ServiceControllerStatus. -1 covers a skipped PPS service and any exception, such as
            // one thrown when the status of an absent service is read.
            int i_process = -1;

            try
            {
                // PPSはスキップ
                if ( procname == Settings.Default.PPS_TASK && !bPpsEnable ) return i_process;

                // Reading Status queries the service control manager, and this is where a service
                // that is not installed fails.
                ServiceController sc = new ServiceController( procname );

                if( sc.Status == ServiceControllerStatus.StartPending )
                    i_process = 1;
                else if( sc.Status == ServiceControllerStatus.Running )
                    i_process = 2;
                else if( sc.Status == ServiceControllerStatus.StopPending )
                    i_process = 3;
                else if( sc.Status == ServiceControllerStatus.Stopped )
                    i_process = 4;
                else if( sc.Status == ServiceControllerStatus.PausePending )
                    i_process = 5;
                else if( sc.Status == ServiceControllerStatus.Paused )
                    i_process = 6;
                else if( sc.Status == ServiceControllerStatus.ContinuePending )
                    i_process = 7;
            }
            catch (Exception e) { Console.WriteLine("processStartCheck" + e.Message); }
            return i_process;
        }

        /// <summary>
        /// Returns 1 if at least one listed service is in any state other than Stopped, and -1
        /// otherwise. iRet is never reset inside the loop, so one active service decides the
        /// result. A missing or unreadable file also gives -1, with the error sent only to the
        /// console.
        /// </summary>
        public int serviceRunningCheck() {
            int iRet = -1;
            StreamReader rd = null;
            string procname = string.Empty;

            try
            {
                rd = new StreamReader( FACE_PROC_FILE_PATH + FACE_PROC_FILE_NAME, Encoding.UTF8 );
                // Peek returns -1 at end of file, so every line is read, including blank ones,
                // which serviceNameGet maps to empty names.
                while( rd.Peek() >= 0 )
                {
                    string line = rd.ReadLine();
                    if( line != null )
                    {
                        procname = serviceNameGet( line );
                        if( procname != string.Empty ) {
                            switch( processStartCheck( procname ) ) {
                                case 1:
                                    iRet = 1;
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Start Pending ---"); break;
                                case 2:
                                    iRet = 1;
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Running ---"); break;
                                case 3:
                                    iRet = 1;
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Stop Pending ---"); break;
                                case 4:
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Stopped ---"); break;
                                case 5:
                                    iRet = 1;
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Pause Pending ---");	break;
                                case 6:
                                    iRet = 1;
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Paused ---"); break;
                                case 7:
                                    iRet = 1;
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is Continue Pending ---"); break;
                                default:
                                    // Reached for -1: a PPS service that is skipped is also logged
                                    // as not installed.
                                    LogWrite.Instance.LogWriteData("--- " + procname + " is not installed ---");
                                    break;
                            }
                        }
                    }
                }
            } catch ( Exception e ) {
                Console.WriteLine( e.Message );
            }
            finally
            {
                // Runs on both success and failure, so the file handle is released even after an
                // exception partway through the list.
                if( rd != null ) rd.Close();
            }
            return iRet;
        }
        #endregion
    }
}
