using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Management;

namespace LockDownSvc
{

    #region Idle Times

    /// <summary>
    /// Measures how long the session has gone without keyboard or mouse input, in whole seconds.
    /// </summary>
    internal class WinIdle
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        static TimeSpan GetLastInputTime()
        {
            int IdleTime = 0;

            LASTINPUTINFO lastInputInfo = new LASTINPUTINFO();
            // GetLastInputInfo fails unless cbSize holds the structure size before the call.
            lastInputInfo.cbSize = Marshal.SizeOf(lastInputInfo);
            lastInputInfo.dwTime = 0;
            // The uptime is sampled before the call, so input arriving in between can make the
            // difference negative.
            int systemUptime = Environment.TickCount;
            if (GetLastInputInfo(ref lastInputInfo))
            {
                int LastTickCount = (int)lastInputInfo.dwTime;
                IdleTime = systemUptime - LastTickCount;

            }
            // The difference is in milliseconds and is truncated to whole seconds. For example,
            // uptime 125400 and last input 120000 give 5400 ms, which is 5 seconds. A negative or
            // zero difference, or a failed call, yields zero.
            return TimeSpan.FromSeconds(IdleTime > 0 ? (IdleTime / 1000) : 0);
        }

        [StructLayout(LayoutKind.Sequential)]
        struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public Int32 cbSize;
            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;

            public static readonly Int32 SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }

    }

    #endregion
    #region Windows Service Functions

    /// <summary>
    /// Starts a program on the interactive desktop under the account of a signed-in user. It
    /// borrows the token of that user's explorer process.
    /// </summary>
    public class RunAs
    {
        #region API Types

        const short SW_SHOW = 5;
        const uint TOKEN_QUERY = 0x0008;
        const uint TOKEN_DUPLICATE = 0x0002;
        const uint TOKEN_ASSIGN_PRIMARY = 0x0001;
        const int GENERIC_ALL_ACCESS = 0x10000000;
        const int STARTF_USESHOWWINDOW = 0x00000001;
        const int STARTF_FORCEONFEEDBACK = 0x00000040;
        const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;

        [StructLayout(LayoutKind.Sequential)]
        struct SECURITY_ATTRIBUTES
        {
            public uint nLength;
            public IntPtr lpSecurityDescriptor;
            public bool bInheritHandle;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct STARTUPINFO
        {
            public uint cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public uint dwX;
            public uint dwY;
            public uint dwXSize;
            public uint dwYSize;
            public uint dwXCountChars;
            public uint dwYCountChars;
            public uint dwFillAttribute;
            public uint dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public uint dwProcessId;
            public uint dwThreadId;
        }

        #endregion

        #region DllImports
        [DllImport("advapi32.dll", SetLastError = true)]
        extern static bool CreateProcessAsUser(
            IntPtr hToken,
            string lpApplicationName,
            string lpCommandLine,
            ref SECURITY_ATTRIBUTES lpProcessAttributes,
            ref SECURITY_ATTRIBUTES lpThreadAttributes,
            bool bInheritHandles,
            uint dwCreationFlags,
            IntPtr lpEnvironment,
            string lpCurrentDirectory,
            ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("advapi32.dll", SetLastError = true)]
        extern static bool DuplicateTokenEx(
            IntPtr hExistingToken,
            uint dwDesiredAccess,
            ref SECURITY_ATTRIBUTES lpThreadAttributes,
            int ImpersonationLevel,
            int dwTokenType,
            ref IntPtr phNewToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        extern static bool OpenProcessToken(
            IntPtr ProcessHandle,
            uint DesiredAccess,
            ref IntPtr TokenHandle);

        [DllImport("userenv.dll", SetLastError = true)]
        extern static bool CreateEnvironmentBlock(
            ref IntPtr lpEnvironment,
            IntPtr hToken,
            bool bInherit);

        [DllImport("userenv.dll", SetLastError = true)]
        extern static bool DestroyEnvironmentBlock(
            IntPtr lpEnvironment);

        [DllImport("kernel32.dll", SetLastError = true)]
        extern static bool CloseHandle(IntPtr hObject);
        #endregion

        #region Private Class Members

        /// <summary>
        /// Returns the new process id, or 0 when CreateProcessAsUser fails. The token and
        /// environment block stay owned by the caller.
        /// </summary>
        private static int LaunchProcessAsUser(string cmdLine, IntPtr token, IntPtr envBlock)
        {
            PROCESS_INFORMATION pci = new PROCESS_INFORMATION();
            SECURITY_ATTRIBUTES saProcess = new SECURITY_ATTRIBUTES();
            SECURITY_ATTRIBUTES saThread = new SECURITY_ATTRIBUTES();
            STARTUPINFO si = new STARTUPINFO();
            // The security attribute structures are passed by reference, so each length must match
            // its structure size.
            saProcess.nLength = (uint)Marshal.SizeOf(saProcess);
            saThread.nLength = (uint)Marshal.SizeOf(saThread);

            // cb must hold the STARTUPINFO size, or the call rejects the structure.
            si.cb = (uint)Marshal.SizeOf(si);

            // If hSTD_INPUT, hSTD_OUTPUT, hSTD_ERROR Are 0 (Null), Current Process Handles Are Used.
            si.lpDesktop = @"WinSta0\Default";
            // STARTF_USESHOWWINDOW makes wShowWindow take effect. STARTF_FORCEONFEEDBACK shows the
            // busy cursor while the program starts.
            si.dwFlags = STARTF_USESHOWWINDOW | STARTF_FORCEONFEEDBACK;
            si.wShowWindow = SW_SHOW;

            // Call CreateProcessAsUser
            bool result = CreateProcessAsUser(
                token,
                null,
                cmdLine,
                ref saProcess,
                ref saThread,
                false,
                CREATE_UNICODE_ENVIRONMENT,
                envBlock,
                null,
                ref si,
                out pci);

            // If Not Success, Get Error Code.
            if (!result)
            {
                Int32 iErrCode = Marshal.GetLastWin32Error();
                string sArg = string.Format("CreateProcessAsUser Error: {0}", iErrCode);
                Log.LogEvent(sArg);
            }

            // 0 is kept distinct from the -1 that Launch returns when it never got a token.
            if (!result)
            {
                return 0;
            }
            else
            {
                // The new process runs on without these handles.
                CloseHandle(pci.hProcess);
                CloseHandle(pci.hThread);
                return ((int)pci.dwProcessId);
            }
        }

        /// <summary>
        /// Returns a primary token copied from the given process, or IntPtr.Zero on any failure.
        /// The caller owns a non-zero result and must close it with CloseHandle.
        /// </summary>
        private static IntPtr GetPrimaryToken(int processId)
        {
            IntPtr token = IntPtr.Zero;
            IntPtr primaryToken = IntPtr.Zero;
            bool retVal = false;
            Process p = null;

            try
            {
                // The process may have exited since it was enumerated, and then this throws
                // ArgumentException.
                p = Process.GetProcessById(processId);
            }
            catch (System.ArgumentException)
            {
                string message = string.Format("ProcessID {0} Not Available", processId);
                Log.LogEvent(message);
                // token is still IntPtr.Zero here, so the caller sees the same failure value as
                // below.
                return token;
            }

            //Gets the process token
            retVal = OpenProcessToken(p.Handle, TOKEN_DUPLICATE, ref token);

            // Only TOKEN_DUPLICATE is requested on the source token; that right is all
            // DuplicateTokenEx needs from it.
            if (retVal == true)
            {
                SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
                sa.nLength = (uint)Marshal.SizeOf(sa);

                //Duplicate the process token into a Primary token
                const uint TOKEN_ALL = TOKEN_QUERY | TOKEN_DUPLICATE | TOKEN_ASSIGN_PRIMARY;
                const int SecurityImpersonation = 1;
                // A token type of 1 is TokenPrimary, the kind CreateProcessAsUser requires.
                const int tokenType = 1;
                retVal = DuplicateTokenEx(
                    token,
                    TOKEN_ALL,
                    ref sa,
                    SecurityImpersonation,
                    tokenType,
                    ref primaryToken);

                //Close the Token that was previously opened.
                CloseHandle(token);

                // The source token is already closed either way. On failure primaryToken stays
                // IntPtr.Zero.
                if (retVal == false)
                {
                    string message = string.Format("DuplicateTokenEx Error: {0}", Marshal.GetLastWin32Error());
                    Log.LogEvent(message);
                }
            }
            else
            {
                string message = string.Format("OpenProcessToken Error: {0}", Marshal.GetLastWin32Error());
                Log.LogEvent(message);
            }
            return primaryToken;
        }

        /// <summary>
        /// Builds the user's environment block from the token. Returns IntPtr.Zero on failure, and
        /// the caller frees a non-zero result with DestroyEnvironmentBlock.
        /// </summary>
        private static IntPtr GetEnvironmentBlock(IntPtr token)
        {
            IntPtr envBlock = IntPtr.Zero;
            // Passing false leaves this service's own variables out of the block.
            bool retVal = CreateEnvironmentBlock(ref envBlock, token, false);

            if (retVal == false)
            {
                string message = string.Format("Failed to create env block,  Error: {0}", Marshal.GetLastWin32Error());
                Log.LogEvent(message);
            }
            return envBlock;
        }
        #endregion

        #region Public Class Members

        // Launch The Application With The Discovered Token
        public static int Launch(string appCmdLine, string user)
        {
            // Stays -1 unless a matching explorer process is found and its token is obtained.
            // Otherwise it holds the result of LaunchProcessAsUser: a process id, or 0.
            int processId = -1;


            // The explorer shell of a signed-in user supplies the token, so nothing can start
            // while no user has a shell running.
            Process[] explorer = Process.GetProcessesByName("explorer");
            int explorerId = -1;

            foreach (Process explorerInstance in explorer)
            {
                // A null user takes the first explorer found. Otherwise the name must equal, case
                // for case, the user of the session that explorer runs in.
                if(user == null || WinFunc.GetProcessUser(explorerInstance) == user)
                {
                    explorerId = explorerInstance.Id;
                    break;
                }
            }

            // -1 means no match; ids 0 and 1 are skipped as well.
            if (explorerId > 1)
            {
                //Gets The Primary Token For The running Process Using Process Id
                IntPtr userToken = GetPrimaryToken(explorerId);
                if (userToken != IntPtr.Zero)
                {
                    // If this is IntPtr.Zero, CreateProcessAsUser gives the new process this
                    // service's own environment.
                    IntPtr envBlock = GetEnvironmentBlock(userToken);
                    processId = LaunchProcessAsUser(appCmdLine, userToken, envBlock);
                    // The block is only read during CreateProcessAsUser, so it can be freed right
                    // after.
                    if (envBlock != IntPtr.Zero)
                        DestroyEnvironmentBlock(envBlock);

                    // The duplicated token is released on every path once it has been handed to
                    // LaunchProcessAsUser.
                    CloseHandle(userToken);
                }
            }
            return processId;
        }

        #endregion
    }

    #endregion Public Class Members
    #region Log Off

    /// <summary>
    /// Ends the session of the user at the console, as if that user had logged off.
    /// </summary>
    public class WinExitWindows
    {
        [DllImport("Wtsapi32.dll", SetLastError = true)]
        static extern bool WTSLogoffSession(IntPtr hServer, int SessionId, bool bWait);

        public static bool LogOffInteractiveUser()
        {
            bool result = WTSLogoffSession(WinFunc.WTS_CURRENT_SERVER_HANDLE, WinFunc.WTSGetActiveConsoleSessionId(), false);
            if (!result)
            {
                Log.LogEvent(string.Format("WTSLogoffSession Error: {0}", Marshal.GetLastWin32Error()));
            }
            return result;
        }
    }

    #endregion Log Off
    #region Windows Service Functions

    internal class WinFunc
    {
        #region Window Service Enumeration Types

        #region Win32 Service Specific
        public enum WIN32_ERROR : uint
        {
            NO_ERROR = 0,
            ERROR_CALL_NOT_IMPLEMENTED = 120,
            ERROR_INSUFFICIENT_BUFFER = 122,
            ERROR_NO_MORE_ITEMS = 259,
            ERROR_INVALID_DATA = 13,
            ERROR_SERVICE_SPECIFIC_ERROR = 1066,
        }
        #endregion Win32 Service Specific
        #region STANDARD_ACCESS_TYPE
        public enum STANDARD_ACCESS_TYPE : uint
        {
            DELETE = 0x00010000,
            READ_CONTROL = 0x00020000,
            WRITE_DAC = 0x00040000,
            WRITE_OWNER = 0x00080000,
            SYNCHRONIZE = 0x00100000,
            STANDARD_RIGHTS_REQUIRED = 0x000F0000,
        }
        #endregion STANDARD_ACCESS_TYPE
        #region ACCESS_TYPE
        public enum ACCESS_TYPE : uint
        {
            DELETE = 0x00010000,
            READ_CONTROL = 0x00020000,
            WRITE_DAC = 0x00040000,
            WRITE_OWNER = 0x00080000,
            SYNCHRONIZE = 0x00100000,
            STANDARD_RIGHTS_REQUIRED = 0x000F0000,
            /// <summary>
            /// These three share READ_CONTROL's value, so converting such a value back to a name
            /// cannot tell them apart.
            /// </summary>
            STANDARD_RIGHTS_READ = 0x00020000,
            STANDARD_RIGHTS_WRITE = 0x00020000,
            STANDARD_RIGHTS_EXECUTE = 0x00020000,
            STANDARD_RIGHTS_ALL = 0x001F0000,
            SPECIFIC_RIGHTS_ALL = 0x0000FFFF,
            ACCESS_SYSTEM_SECURITY = 0x01000000,
            MAXIMUM_ALLOWED = 0x02000000,
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000,
            GENERIC_EXECUTE = 0x20000000,
            GENERIC_ALL = 0x10000000
        }
        #endregion ACCESS_TYPE
        #region SERVICE_ACCESS_TYPE
        public enum SERVICE_ACCESS_TYPE : uint
        {
            SERVICE_QUERY_CONFIG = 0x00000001,
            SERVICE_CHANGE_CONFIG = 0x00000002,
            SERVICE_QUERY_STATUS = 0x00000004,
            SERVICE_ENUMERATE_DEPENDENTS = 0x00000008,
            SERVICE_START = 0x00000010,
            SERVICE_STOP = 0x00000020,
            SERVICE_PAUSE_CONTINUE = 0x00000040,
            SERVICE_INTERROGATE = 0x00000080,
            SERVICE_USER_DEFINED_CONTROL = 0x00000100,
        }
        #endregion SERVICE_ACCESS_TYPE
        #region SCM_ACCESS_TYPE
        public enum SCM_ACCESS_TYPE : uint
        {
            SC_MANAGER_CONNECT = 0x00000001,
            SC_MANAGER_CREATE_SERVICE = 0x00000002,
            SC_MANAGER_ENUMERATE_SERVICE = 0x00000004,
            SC_MANAGER_LOCK = 0x00000008,
            SC_MANAGER_QUERY_LOCK_STATUS = 0x00000010,
            SC_MANAGER_MODIFY_BOOT_CONFIG = 0x00000020,
        }
        #endregion SCM_ACCESS_TYPE
        #region SERVICE_STATE
        public enum SERVICE_STATE : uint
        {
            SERVICE_STOPPED = 0x00000001,
            SERVICE_START_PENDING = 0x00000002,
            SERVICE_STOP_PENDING = 0x00000003,
            SERVICE_RUNNING = 0x00000004,
            SERVICE_CONTINUE_PENDING = 0x00000005,
            SERVICE_PAUSE_PENDING = 0x00000006,
            SERVICE_PAUSED = 0x00000007,
        }
        #endregion SERVICE_STATE
        #region GENERIC_WRITE Permissions
        /// <summary>
        /// 983551 is 0xF01FF, which is STANDARD_RIGHTS_REQUIRED (0xF0000) combined with all nine
        /// service rights (0x1FF).
        /// </summary>
        public static uint SERVICE_ALL_ACCESS = 983551;
        #endregion

        #region SERVICE_CONTROLS_ACCEPTED
        /// <summary>
        /// Controls Accepted.
        /// </summary>
        public enum SERVICE_CONTROLS_ACCEPTED : uint
        {
            /// <summary>
            /// Accept Net Bind Change.
            /// </summary>
            SERVICE_ACCEPT_NETBINDCHANGE = 0x00000010,

            /// <summary>
            /// Accept Params Change.
            /// </summary>
            SERVICE_ACCEPT_PARAMCHANGE = 0x00000008,

            /// <summary>
            /// Accept Pause And Continue.
            /// </summary>
            SERVICE_ACCEPT_PAUSE_CONTINUE = 0x00000002,

            /// <summary>
            /// Accept Shutdown.
            /// </summary>
            SERVICE_ACCEPT_SHUTDOWN = 0x00000004,

            /// <summary>
            /// Accept Stoping.
            /// </summary>
            SERVICE_ACCEPT_STOP = 0x00000001,

            /// <summary>
            /// Accepts hardware profile change events.
            /// </summary>
            SERVICE_ACCEPT_HARDWAREPROFILECHANGE = 0x00000020,

            /// <summary>
            /// Accepts power events.
            /// </summary>
            SERVICE_ACCEPT_POWEREVENT = 0x00000040,

            /// <summary>
            /// Accepts session change notifications.
            /// </summary>
            SERVICE_ACCEPT_SESSIONCHANGE = 0x00000080,
        }
        #endregion SERVICE_CONTROLS_ACCEPTED
        #region SERVICE_CONTROL_CODES
        /// <summary>
        /// Service Control Codes.
        /// </summary>
        public enum SERVICE_CONTROL_CODES : uint
        {
            /// <summary>
            /// Stop.
            /// </summary>
            SERVICE_CONTROL_STOP = 0x00000001,

            /// <summary>
            /// Pause.
            /// </summary>
            SERVICE_CONTROL_PAUSE = 0x00000002,

            /// <summary>
            /// Coutinue.
            /// </summary>
            SERVICE_CONTROL_CONTINUE = 0x00000003,

            /// <summary>
            /// Interrogate.
            /// </summary>
            SERVICE_CONTROL_INTERROGATE = 0x00000004,

            /// <summary>
            /// Shutdown.
            /// </summary>
            SERVICE_CONTROL_SHUTDOWN = 0x00000005,

            /// <summary>
            /// Param Change.
            /// </summary>
            SERVICE_CONTROL_PARAMCHANGE = 0x00000006,

            /// <summary>
            /// Net Bind Add.
            /// </summary>
            SERVICE_CONTROL_NETBINDADD = 0x00000007,

            /// <summary>
            /// Net Bind Remove.
            /// </summary>
            SERVICE_CONTROL_NETBINDREMOVE = 0x00000008,

            /// <summary>
            /// Net Bind Enable.
            /// </summary>
            SERVICE_CONTROL_NETBINDENABLE = 0x00000009,

            /// <summary>
            /// Net Bind Disable.
            /// </summary>
            SERVICE_CONTROL_NETBINDDISABLE = 0x0000000A,

            /// <summary>
            /// Device event.
            /// </summary>
            SERVICE_CONTROL_DEVICEEVENT = 0x0000000B,

            /// <summary>
            /// Hardware profile change.
            /// </summary>
            SERVICE_CONTROL_HARDWAREPROFILECHANGE = 0x0000000C,

            /// <summary>
            /// Hardware power event.
            /// </summary>
            SERVICE_CONTROL_POWEREVENT = 0x0000000D,

            /// <summary>
            /// Session change.
            /// </summary>
            SERVICE_CONTROL_SESSIONCHANGE = 0x0000000E,
        }
        #endregion SERVICE_CONTROL_CODES
        #region SERVICE_TYPE
        /// <summary>
        /// Type of Service
        /// </summary>
        public enum SERVICE_TYPE : uint
        {
            /// <summary>
            /// File System Driver Service.
            /// </summary>
            SERVICE_FILE_SYSTEM_DRIVER = 0x00000002,

            /// <summary>
            /// Driver Service.
            /// </summary>
            SERVICE_KERNEL_DRIVER = 0x00000001,

            /// <summary>
            /// Service Runs in It's Own Process.
            /// </summary>
            SERVICE_WIN32_OWN_PROCESS = 0x00000010,

            /// <summary>
            /// Service Shares A Process.
            /// </summary>
            SERVICE_WIN32_SHARE_PROCESS = 0x00000020,

            /// <summary>
            /// The Service Can Interact With The Desktop.
            /// </summary>
            SERVICE_INTERACTIVE_PROCESS = 0x00000100
        }
        #endregion SERVICE_TYPE
        #region SERVICE_START_TYPE
        /// <summary>
        /// Service Start Conditions
        /// </summary>
        public enum SERVICE_START_TYPE : uint
        {
            /// <summary>
            /// Driver Starts At Boot-up
            /// </summary>
            SERVICE_BOOT_START = 0x00000000,

            /// <summary>
            /// Service Starts When IO System Is Initialized,
            /// Used By Device Drivers.
            /// </summary>
            SERVICE_SYSTEM_START = 0x00000001,

            /// <summary>
            /// Automatic Service. Starts at boot-up.
            /// </summary>
            SERVICE_AUTO_START = 0x00000002,

            /// <summary>
            /// Must be started either by the service control
            /// manager or by another process by calling StartService.
            /// </summary>
            SERVICE_DEMAND_START = 0x00000003,

            /// <summary>
            /// Service Cannot Be Started. Disabled.
            /// </summary>
            SERVICE_DISABLED = 0x00000004
        }
        #endregion SERVICE_START_TYPE
        #region SERVICE_ERROR_CODE
        /// <summary>
        /// What To Do If A Service Fails To Start Successfully.
        /// </summary>
        public enum SERVICE_ERROR_CODE : uint
        {
            /// <summary>
            /// Ignores the error, continues.
            /// </summary>
            SERVICE_ERROR_IGNORE = 0x00000000,

            /// <summary>
            /// The startup program logs the error in the event log.
            /// </summary>
            SERVICE_ERROR_NORMAL = 0x00000001,

            /// <summary>
            /// Logger Startup Program, If Last-Known-Good Configuration
            /// Is Not Used To boot, Reboot With It Now.
            /// </summary>
            SERVICE_ERROR_SEVERE = 0x00000002,

            /// <summary>
            /// Logs The Error And Restarts The System Using The
            /// Last-Known-Good Configuration.
            /// </summary>
            SERVICE_ERROR_CRITICAL = 0x00000003
        }
        #endregion SERVICE_ERROR_CODE
        #region ServiceStatus
        /// <summary>
        /// The class contains the status of the service. Mirrors the C++ struct _SERVICE_STATUS.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class SERVICE_STATUS
        {
            /// <summary>
            /// Type of service (shared drivers, own process, can interact with desktop, etc)
            /// </summary>
            public uint dwServiceType = (uint)WinFunc.SERVICE_TYPE.SERVICE_WIN32_OWN_PROCESS;
            /// <summary>
            /// Current state (started, paused, stopped, pending-start, etc..)
            /// </summary>
            public uint dwCurrentState = (uint)WinFunc.SERVICE_STATE.SERVICE_RUNNING;
            /// <summary>
            /// Controls Accepted.
            /// </summary>
            public uint dwControlsAccepted =
                (uint)WinFunc.SERVICE_CONTROLS_ACCEPTED.SERVICE_ACCEPT_STOP |
                (uint)WinFunc.SERVICE_CONTROLS_ACCEPTED.SERVICE_ACCEPT_SHUTDOWN |
                (uint)WinFunc.SERVICE_CONTROLS_ACCEPTED.SERVICE_ACCEPT_POWEREVENT;

            /// <summary>
            /// Specifies a Win32 exit code.
            /// </summary>
            public uint dwWin32ExitCode;
            /// <summary>
            /// Service-specific exit code.
            /// </summary>
            public uint dwServiceSpecificExitCode;
            /// <summary>
            /// Checkpoint value the service increments periodically
            /// to report its progress during a lengthy operation.
            /// </summary>
            public uint dwCheckPoint;
            /// <summary>
            /// Estimated time for pending operation required to complete this operation.
            /// </summary>
            public uint dwWaitHint;
        }
        #endregion ServiceStatus

        #endregion Window Service Enumeration Types

        #region P/Invokes

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("kernel32.dll")]
        internal static extern Int32 WTSGetActiveConsoleSessionId();

        [DllImport("Wtsapi32.dll")]
        public static extern bool WTSQuerySessionInformationW(
            IntPtr hServer,
            int SessionId,
            int WTSInfoClass,
            out IntPtr ppBuffer,
            out IntPtr pBytesReturned);

        [DllImport("Wtsapi32.dll")]
        static extern void WTSFreeMemory(IntPtr pMemory);

        /// <summary>
        /// SERVICE_STATUS is a class, so it is marshalled as a pointer to the structure, which is
        /// what the API expects.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool SetServiceStatus(IntPtr hServiceStatus, SERVICE_STATUS lpServiceStatus);

        [DllImport("PowrProf")]
        static extern bool SetSuspendState(bool hibernate, bool force, bool disablewakeup);


        #endregion P/Invokes

        #region Session Functions
        #region Session IDs
        /// <summary>
        /// A zero server handle addresses the local machine.
        /// </summary>
        internal static IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        /// <summary>
        /// Information class 5 asks WTSQuerySessionInformationW for the session's user name.
        /// </summary>
        internal static int WTS_UserName = 5;
        #endregion
        static string s_ForegroundUser = string.Empty;
        public static string UnknownUser { get {return "Unknown";} }


        /// <summary>
        /// Reads back "Unknown" until a non-empty name has been stored.
        /// </summary>
        public static string ForegroundUser
        {
            get 
            {
                if (s_ForegroundUser.Length > 0)
                    return s_ForegroundUser;
                else
                    return UnknownUser; 
            }
            set
            {
                string[] strChunks = value.Split('\\');
                s_ForegroundUser = strChunks[strChunks.Length-1];
            }
        }

        /// <summary>
        /// Looks at explorer first and falls back to winlogon only when the result equals
        /// UnknownUser.
        /// </summary>
        public static string GetUser()
        {
            string userName = GetUser("explorer");

            if (userName == UnknownUser)
                userName = GetUser("winlogon");

            return userName;
        }


        /// <summary>
        /// Returns the user of the first process with this name in the active console session. If
        /// no process is in that session, or anything throws, it returns ForegroundUser.
        /// </summary>
        public static string GetUser(string processName)
        {
            try
            {
                // The value 0xFFFFFFFF, which means no session is attached to the console, reads
                // as -1 here and matches no process.
                Int32 activeConsoleSessionId = WTSGetActiveConsoleSessionId(); 
                Process[] processes = Process.GetProcessesByName(processName);
                foreach (Process process in processes)
                {
                    if (process.SessionId == activeConsoleSessionId)
                    {
                        string username = GetProcessUser(process);

                        if (username == null || username.Length == 0)
                        {
                            // The account the process itself runs under, as WMI reports it.
                            object[] owner = new object[2];
                            using (ManagementObject wmiProcess = new ManagementObject("Win32_Process.Handle='" + process.Id + "'"))
                            {
                                wmiProcess.InvokeMethod("GetOwner", owner);
                            }
                            username = (string)owner[0];
                        }

                        if(username == null || username.Length == 0)
                            return UnknownUser;
                        else
                            return username;
                    }
                }
            }
            catch {}

            return ForegroundUser;
        }

        /// <summary>
        /// Gives the user of the session the process runs in, not the account the process runs
        /// under. Returns "unknown" in lower case when the query fails.
        /// </summary>
        public static string GetProcessUser(Process proc)
        {
            IntPtr buffer;
            IntPtr strLen;
            // For a session with nobody signed in, the name comes back empty rather than failing.
            if (WTSQuerySessionInformationW(WTS_CURRENT_SERVER_HANDLE, proc.SessionId, WTS_UserName, out buffer, out strLen))
            {
                string username = System.Runtime.InteropServices.Marshal.PtrToStringUni(buffer);            
                WTSFreeMemory(buffer);
                return username;
            }
            return "unknown";
        }

        static List<string> s_userNames = new List<string>();
        static readonly object s_userNamesLock = new object();
        /// <summary>
        /// Lists enabled local accounts once and caches them. An empty result, including one caused
        /// by a failed query, is retried on the next call.
        /// </summary>
        public static string[] GetUsers()
        {
            lock (s_userNamesLock)
            {
                if (s_userNames.Count == 0)
                {

                    s_userNames = new List<string>();
                    try
                    {
                        // The WMI filter already limits the rows to enabled, local accounts.
                        using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_UserAccount where Disabled=\"False\" and LocalAccount=\"True\""))
                        using (ManagementObjectCollection accounts = objSearcher.Get())
                        {
                            foreach (ManagementObject account in accounts)
                            {
                                string user = account["Name"].ToString();
                                // Names are kept unique in the order WMI returns them.
                                if (!s_userNames.Contains(user))
                                    s_userNames.Add(user);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                }

                // A copy is returned, so callers cannot change the cache.
                return s_userNames.ToArray();

            }
        }

        public static bool Is64bitPlatform
        {
            get
            {
                // An 8-byte pointer means this process runs as 64-bit. A 32-bit process reads
                // false on any Windows.
                if (IntPtr.Size == 8)
                    return true;
                return false;
            }
        }

        #endregion

    }
    #endregion Window Service Functions
}
