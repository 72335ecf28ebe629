/*
 * Creates or deletes a service entry through the advapi32 service control manager calls declared
 * below. Both public methods follow the same path: open the manager, create or open the service,
 * act on it, then close the service handle and the manager handle in that order. Every call that
 * can fail sends its failure through Failed. Failed must run right after that call so the last
 * Win32 error still belongs to it, and it returns false so it can sit on the right of ||. Success
 * and failure are reported only on the console and in the returned bool.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace LockDownSvc
{
    /// <summary>
    /// Registers this program with the service control manager as a service of its own process
    /// that starts automatically, or removes it. Each step says on the console what it did, or
    /// which call failed with which Win32 error.
    /// </summary>
    public class IntSvcInstaller
    {
        #region API Types

        /// <summary>
        /// Info level that makes ChangeServiceConfig2 read its buffer as a SERVICE_DESCRIPTION.
        /// </summary>
        const uint SERVICE_CONFIG_DESCRIPTION = 1;
        /// <summary>
        /// Win32 errors that Failed describes in its own words; any other code gets the system's
        /// message text.
        /// </summary>
        const int ERROR_ACCESS_DENIED = 5;
        const int ERROR_SERVICE_DOES_NOT_EXIST = 1060;
        const int ERROR_SERVICE_EXISTS = 1073;

        /// <summary>
        /// Sequential layout makes the single string field marshal as the one pointer that the
        /// description info level expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SERVICE_DESCRIPTION
        {
            public string lpDescription;
        }

        #endregion

        #region DllImports

        /// <summary>
        /// SetLastError on these imports is what lets Failed read each call's error with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern IntPtr CreateService(
            IntPtr hSCManager,
            string lpServiceName,
            string lpDisplayName,
            uint dwDesiredAccess,
            uint dwServiceType,
            uint dwStartType,
            uint dwErrorControl,
            string lpBinaryPathName,
            string lpLoadOrderGroup,
            IntPtr lpdwTagId,
            string lpDependencies,
            string lpServiceStartName,
            string lpPassword);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool ChangeServiceConfig2(IntPtr hService, uint dwInfoLevel, ref SERVICE_DESCRIPTION lpInfo);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool StartService(IntPtr hService, int dwNumServiceArgs, string[] lpServiceArgVectors);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool ControlService(IntPtr hService, uint dwControl, [In, Out] WinFunc.SERVICE_STATUS lpServiceStatus);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool DeleteService(IntPtr hService);

        /// <summary>
        /// Without SetLastError here, a failing close does not replace the error that Failed reads.
        /// </summary>
        [DllImport("advapi32.dll")]
        static extern bool CloseServiceHandle(IntPtr hSCObject);

        #endregion

        #region Public Class Members

        /// <summary>
        /// Creates the service for this program's path, sets its description and, when start is
        /// set, starts it. Returns false when a step fails.
        /// </summary>
        public static bool InstallService(string name, string displayName, string description, bool start)
        {
            // Both rights are needed: connect to reach the database, and create service for
            // CreateService. A caller without them gets a zero handle and the access denied
            // message.
            IntPtr scm = OpenSCManager(null, null, (uint)(WinFunc.SCM_ACCESS_TYPE.SC_MANAGER_CONNECT | WinFunc.SCM_ACCESS_TYPE.SC_MANAGER_CREATE_SERVICE));
            if (scm == IntPtr.Zero)
            {
                return Failed("OpenSCManager");
            }

            // Stays false on every path that does not get through the description step (and the
            // start, when asked), so a created service whose description fails still reports
            // false.
            bool result = false;
            // Registered as an own-process service that starts automatically, pointing at the
            // running assembly's file. The null account means LocalSystem, and there is no load
            // order group, tag or dependency.
            IntPtr service = CreateService(
                scm,
                name,
                displayName,
                WinFunc.SERVICE_ALL_ACCESS,
                (uint)WinFunc.SERVICE_TYPE.SERVICE_WIN32_OWN_PROCESS,
                (uint)WinFunc.SERVICE_START_TYPE.SERVICE_AUTO_START,
                (uint)WinFunc.SERVICE_ERROR_CODE.SERVICE_ERROR_NORMAL,
                Assembly.GetExecutingAssembly().Location,
                null,
                IntPtr.Zero,
                null,
                null,
                null);
            if (service == IntPtr.Zero)
            {
                // No return here, because the manager handle below still has to be closed; result
                // is still false.
                Failed("CreateService " + name);
            }
            else
            {
                Console.WriteLine("Service " + name + " installed");
                SERVICE_DESCRIPTION info = new SERVICE_DESCRIPTION();
                info.lpDescription = description;
                // Failed runs only when ChangeServiceConfig2 returns false. The service then stays
                // created without its description, and the start below is skipped.
                result = ChangeServiceConfig2(service, SERVICE_CONFIG_DESCRIPTION, ref info) || Failed("ChangeServiceConfig2 " + name);
                if (result && start)
                {
                    // No arguments are passed to the service.
                    result = StartService(service, 0, null) || Failed("StartService " + name);
                    if (result)
                    {
                        Console.WriteLine("Service " + name + " started");
                    }
                }
                CloseServiceHandle(service);
            }
            CloseServiceHandle(scm);
            return result;
        }

        /// <summary>
        /// Stops the service first when stop is set (one that is not running is still removed),
        /// then deletes it. Returns false when it could not be deleted.
        /// </summary>
        public static bool UnInstallService(string name, bool stop)
        {
            // Only connect is asked of the manager, because the stop and delete rights come from
            // the service handle, which is opened next with full access.
            IntPtr scm = OpenSCManager(null, null, (uint)WinFunc.SCM_ACCESS_TYPE.SC_MANAGER_CONNECT);
            if (scm == IntPtr.Zero)
            {
                return Failed("OpenSCManager");
            }

            bool result = false;
            IntPtr service = OpenService(scm, name, WinFunc.SERVICE_ALL_ACCESS);
            if (service == IntPtr.Zero)
            {
                // A name that is not registered lands here with the service does not exist
                // message, and the method returns false.
                Failed("OpenService " + name);
            }
            else
            {
                if (stop)
                {
                    WinFunc.SERVICE_STATUS status = new WinFunc.SERVICE_STATUS();
                    if (ControlService(service, (uint)WinFunc.SERVICE_CONTROL_CODES.SERVICE_CONTROL_STOP, status))
                    {
                        Console.WriteLine("Service " + name + " stopped");
                    }
                    else
                    {
                        // A failed stop is reported but does not prevent the delete below.
                        Failed("ControlService " + name);
                    }
                }
                // DeleteService marks the service for deletion. The manager removes it once it has
                // stopped and every handle to it is closed, so the close below is part of the
                // removal.
                result = DeleteService(service) || Failed("DeleteService " + name);
                if (result)
                {
                    Console.WriteLine("Service " + name + " removed");
                }
                CloseServiceHandle(service);
            }
            CloseServiceHandle(scm);
            return result;
        }

        #endregion

        #region Private Class Members

        /// <summary>Prints what failed with the last Win32 error, and returns false.</summary>
        private static bool Failed(string what)
        {
            // Read before the console write, which could make other system calls. Example: a
            // second InstallService with the same name prints "CreateService name failed: error
            // 1073, the service exists already".
            int error = Marshal.GetLastWin32Error();
            string reason;
            switch (error)
            {
                case ERROR_ACCESS_DENIED: reason = "access denied"; break;
                case ERROR_SERVICE_DOES_NOT_EXIST: reason = "the service does not exist"; break;
                case ERROR_SERVICE_EXISTS: reason = "the service exists already"; break;
                default: reason = new Win32Exception(error).Message; break;
            }
            Console.WriteLine(what + " failed: error " + error + ", " + reason);
            // Always false, so callers can write call() || Failed(...) and keep the call's own
            // result.
            return false;
        }

        #endregion
    }
}
