/*
 * Controls Windows services through one shared, lazily created instance. ServiceStartCheck maps a
 * service's status to -1, 0 or 1. ServiceStart and ServiceStop call it first and treat -1 as
 * nothing to do, then build their own ServiceController and act only when the status is Stopped or
 * Running, waiting for the target status after acting. The two ServiceChangeTo methods launch
 * batch files named in settings from the program's directory, with elevation requested. Exceptions
 * are caught and written to the console instead of being passed to callers.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Diagnostics;
using TELRARA900VersionUp.Utilities.FileUnit;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    /// <summary>
    /// Singleton pattern.
    /// <see cref="http://msdn.microsoft.com/ko-kr/library/system.serviceprocess.servicecontroller.aspx"/>
    /// <see cref="http://windows.microsoft.com/ko-kr/windows-vista/what-is-a-service"/>
    /// </summary>
    class ServiceControl
    {
        /// <summary>
        /// Created on the first read of Instance and kept for the life of the process. The class
        /// holds no other state, so every call works only from its arguments and settings.
        /// </summary>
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

        /// <summary>
        /// 서비스 상태 검사
        /// </summary>
        /// <param name="procname">서비스명</param>
        /// <returns>-1:존재안함, 0:정지됨, 1:Running중</returns>
        public int ServiceStartCheck(string procname)
        {
            // -1 is returned for a name that makes the controller throw, but also for any status
            // other than Stopped or Running, such as StartPending or Paused. So -1 means "neither
            // stopped nor running, or unreadable", not only "not installed".
            int retInt = -1;

            try
            {
                ServiceController service = new ServiceController(procname);

                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    retInt = 0;         // Stop
                }
                else if (service.Status == ServiceControllerStatus.Running)
                {
                    retInt = 1;         // Running
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ServiceStartCheck" + ex.Message);
            }

            return retInt;
        }

        /// <summary>
        /// 서비스 Start
        /// </summary>
        /// <param name="procname">서비스명</param>
        /// <returns>true:성공, false:실패</returns>
        public bool ServiceStart(string procname)
        {
            // Starts as true and is set to false only when an exception is thrown, so pending
            // states still return true; only the console output shows them.
            bool retBool = true;

            try
            {
                // Because -1 also covers paused and pending services, those return true here
                // without any start attempt, the same as a missing service.
                if (ServiceStartCheck(procname) == -1)
                {
                    return true;
                }

                // A fresh controller is built instead of reusing the one in ServiceStartCheck. The
                // status tested below is read again and can differ from the check if the service
                // changed in between.
                ServiceController service = new ServiceController(procname);

                if (service.Status == ServiceControllerStatus.Stopped)
                {
                    // If the caller may not control the service, Start throws. The catch below
                    // then returns false.
                    service.Start();
                    Console.WriteLine("Wait up to " + procname + " starting...");
                    // Waits up to 15 minutes, the suite's PROCESS_WAIT_TIME default. A service that
                    // never gets to Running times out into the catch, which returns false.
                    service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 15, 0));
                    Console.WriteLine(procname + " started !");
                    retBool = true;
                }
                else if (service.Status == ServiceControllerStatus.Running)
                {
                    retBool = true;
                }
                else
                { 
                
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ServiceStart(" + procname + "): " + ex.Message);
                retBool = false;
            }

            return retBool;
        }

        /// <summary>
        /// 서비스 Stop
        /// </summary>
        /// <param name="procname">서비스명</param>
        /// <returns>true:성공, false:실패</returns>
        public bool ServiceStop(string procname)
        {
            bool retBool = true;

            try
            {
                // As in ServiceStart, a -1 result returns true at once, so a paused or pending
                // service is left untouched.
                if (ServiceStartCheck(procname) == -1)
                {
                    return true;
                }

                ServiceController service = new ServiceController(procname);

                if (service.Status == ServiceControllerStatus.Running)
                {
                    service.Stop();
                    Console.WriteLine("Wait up to " + procname + " stop...");
                    // Unlike ServiceStart, this wait has no timeout. It blocks the caller until
                    // the service reports Stopped.
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                    Console.WriteLine(procname + " stopped !");
                    retBool = true;
                }
                else if (service.Status == ServiceControllerStatus.Stopped)
                {
                    retBool = true;
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ServiceStop(" + procname + "): " + ex.Message);
                retBool = false;
            }

            return retBool;
        }

        /// <summary>
        /// Postgre Service를 Demand로 변경 (using Batch File).
        /// </summary>
        /// <param name="procname">서비스명</param>
        public void ServiceChangeToDemand(string procname)
        {
            try
            {
                // The batch file path joins the directory returned by FileUtility with the file
                // name stored in the PPS_STATUS_DEMAND setting. For example, a directory C:\App
                // and the name x.bat give C:\App\x.bat.
                string pps_demand = FileUtility.Instance.CurrentDirectoryGet() + "\\" +  Properties.Settings.Default.PPS_STATUS_DEMAND;

                Process myProcess = new Process();
                myProcess.StartInfo.FileName = pps_demand;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                // RunAs asks Windows for elevation. If the user declines, Start throws and the
                // catch only logs it. Start does not wait for the batch file to finish, so the
                // startup type may still be unchanged when this method returns.
                myProcess.StartInfo.Verb = "RunAs";
                myProcess.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Postgre Service를 Auto로 변경 (using Batch File).
        /// </summary>
        /// <param name="procname">서비스명</param>
        public void ServiceChangeToAuto(string procname)
        {
            try
            {
                // Same launch pattern as ServiceChangeToDemand, but with the file name from the
                // PPS_STATUS_AUTO setting. It likewise returns before the batch file has finished.
                string pps_auto = FileUtility.Instance.CurrentDirectoryGet() + "\\" + Properties.Settings.Default.PPS_STATUS_AUTO;

                Process myProcess = new Process();
                myProcess.StartInfo.FileName = pps_auto;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                myProcess.StartInfo.Verb = "RunAs";
                myProcess.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        
        /// <summary>
        /// 서비스가 Start 또는 Auto 인지 체크 한다. 
        /// </summary>
        /// <param name="procname">서비스명</param>
        /// <returns>항상 false</returns>
        public bool ServiceStartupCheck(string procname)
        {
            bool retBool = false;

            ServiceController service = new ServiceController(procname);

            

            return retBool;
        }

    }
}
