#if CYDERIO
// Built into 001 too, with 001's own FileUtility.
using CydeRio.Utilities.FileUnit;
#else
using TELRARA900VersionUp.Utilities.FileUnit;
#endif
using System;
using System.ServiceProcess;
using System.Diagnostics;

namespace TELRARA900Startup.Utilities.SystemUnit
{
    /// <summary>
    /// Holds no state of its own. Every method takes a service name, catches exceptions and writes
    /// them to the console instead of throwing.
    /// </summary>
    internal class ServiceControl
    {
        private static ServiceControl instance;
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

        //=================================================================
        /// <summary>
        /// 서비스 동작 상태 체크
        /// </summary>
        /// <param name="procname"></param>
        /// <returns>동작 상태(서비스 없으면 -1, 서비스 중지시 0, 서비스 실행시 1)</returns>
        public int ServiceStartCheck(string procname)
        {
            // -1 is also left in place when the service exists but is in a transitional state such
            // as StartPending or Paused. So -1 does not always mean the service is missing.
            int iRetValue = -1;
            try
            {
                ServiceController service = new ServiceController(procname);
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    iRetValue = 0;
                }
                else if (service.Status == ServiceControllerStatus.Running)
                {
                    iRetValue = 1;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ServiceStartCheck" + ex.Message);
            }

            return iRetValue;
        }

        /// <summary>
        /// 서비스 기동
        /// </summary>
        /// <param name="procname">서비스명</param>
        /// <returns>기동 결과</returns>
        public bool ServiceStart(string procname)
        {
            bool bErr = true;
            try
            {
                // A missing service counts as success here, so the caller carries on. A service
                // reporting a transitional state also reads as -1 and is left untouched.
                if (ServiceStartCheck(procname) == -1)
                {
                    return true;
                }
                ServiceController service = new ServiceController(procname);
                
                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    service.Start();
                    Console.WriteLine("Wait up to " + procname + " starting...");
                    // Waits up to 15 minutes, the suite's PROCESS_WAIT_TIME default. A service that
                    // never gets to Running times out into the catch, which returns false.
                    service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 15, 0));
                    Console.WriteLine(procname + " started !");
                    bErr = true;
                }
                else if (service.Status == ServiceControllerStatus.Running)
                {
                    bErr = true;
                }
  
            }
            catch (Exception ex)
            {
                Console.WriteLine("ServiceStart(" + procname + "): " + ex.Message);
                bErr = false;
            }

            return bErr;
        }

        public bool ServiceStop(string procname)
        {
            bool bErr = true;
            try
            {
                if (ServiceStartCheck(procname) == -1)
                {
                    return true;
                }
                ServiceController service = new ServiceController(procname);

                if (service.Status == ServiceControllerStatus.Running)
                {
                    service.Stop();
                    Console.WriteLine("Wait up to " + procname + " stop...");
                    // Blocks without a timeout until the service reports Stopped.
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                    Console.WriteLine(procname + " stopped !");
                    bErr = true;
                }
                else if (service.Status == ServiceControllerStatus.Stopped)
                {
                    bErr = true;
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("ServiceStop("+ procname + "): " + ex.Message);
                bErr = false;
            }

            return bErr;
        }
        //=================================================================

        public void ServiceChangeToDemand(string procname)
        {
            try
            {
                // The batch path is built from the current working directory, not the program
                // folder. A directory change made elsewhere changes which file runs.
                string batchStart = FileUtility.Instance.CurrentDirectoryGet() + "\\" + Properties.Settings.Default.PPS_STATUS_DEMAND;
                Process p = new Process();
                p.StartInfo.FileName = batchStart;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                // RunAs asks Windows for elevation through the shell. The process is started and
                // not waited for, so the start type may change after this method returns.
                p.StartInfo.Verb = "RunAs";
                p.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        //================================================================

        public void ServiceChangeToAuto(string procname)
        {
            try
            {
                // Built from the working directory, like the demand batch above.
                string batchStart = FileUtility.Instance.CurrentDirectoryGet() + "\\" + Properties.Settings.Default.PPS_STATUS_AUTO;
                Process p = new Process();
                p.StartInfo.FileName = batchStart;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                p.StartInfo.Verb = "RunAs";
                p.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
 
       public bool ServiceStartupCheck(string procname)
        {
            bool bRet = false;

            ServiceController service = new ServiceController(procname);

            return bRet;
        }

    }
}
