// STAND-IN, not the real thing: on Windows these types come from the COM interop of COMAdmin (the
// COM+ catalog) and of SENS (System Event Notification Service). This assembly holds just the
// members that SensAdvisor calls. A transient subscription to SENS's logon event class is served
// from this machine's processes: a running process whose executable is named "explorer" stands
// for a signed-in user's desktop shell (stubs/explorer.c). When one appears the subscriber gets
// Logon, then PostShell, with the user that owns the process; when it ends, Logoff.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Mono.Unix;
using SensEvents;

namespace SensEvents
{
    /// <summary>SENS's logon notifications, as its event class delivers them.</summary>
    public interface ISensLogon2
    {
        void Logon(string bstrUserName, uint dwSessionId);
        void Logoff(string bstrUserName, uint dwSessionId);
        void SessionDisconnect(string bstrUserName, uint dwSessionId);
        void SessionReconnect(string bstrUserName, uint dwSessionId);
        void PostShell(string bstrUserName, uint dwSessionId);
    }
}

namespace COMAdmin
{
    public interface ICatalogObject
    {
        void set_Value(string bstrPropName, object val);
    }

    public interface ICatalogCollection
    {
        object Add();
        int SaveChanges();
    }

    /// <summary>The catalog: only its TransientSubscriptions collection is served.</summary>
    public class COMAdminCatalogClass
    {
        public object GetCollection(string bstrCollName)
        {
            if (bstrCollName != "TransientSubscriptions")
            {
                throw new NotSupportedException(bstrCollName);
            }
            return new SubscriptionCollection();
        }
    }

    class Subscription : ICatalogObject
    {
        public Dictionary<string, object> Values = new Dictionary<string, object>();

        public void set_Value(string bstrPropName, object val)
        {
            Values[bstrPropName] = val;
        }
    }

    class SubscriptionCollection : ICatalogCollection
    {
        // SENSGUID_EVENTCLASS_LOGON2
        static readonly Guid s_logon2EventClass = new Guid("d5978650-5b9f-11d1-8dd2-00aa004abd5e");
        List<Subscription> m_added = new List<Subscription>();

        public object Add()
        {
            Subscription sub = new Subscription();
            m_added.Add(sub);
            return sub;
        }

        /// <summary>Each saved subscription to the logon event class starts delivering events.</summary>
        public int SaveChanges()
        {
            int saved = m_added.Count;
            foreach (Subscription sub in m_added)
            {
                object eventClass, subscriber;
                if (sub.Values.TryGetValue("EventCLSID", out eventClass) &&
                    new Guid(eventClass.ToString()) == s_logon2EventClass &&
                    sub.Values.TryGetValue("SubscriberInterface", out subscriber) &&
                    subscriber is ISensLogon2)
                {
                    new ShellWatcher((ISensLogon2)subscriber).Start();
                }
            }
            m_added.Clear();
            return saved;
        }
    }

    /// <summary>
    /// Looks at the process table once a second. Shells already running when the subscription is
    /// saved are not reported, as Windows reports no logon that happened before it.
    /// </summary>
    class ShellWatcher
    {
        ISensLogon2 m_subscriber;
        Dictionary<int, string> m_shells;

        public ShellWatcher(ISensLogon2 subscriber)
        {
            m_subscriber = subscriber;
        }

        public void Start()
        {
            m_shells = Scan();
            Thread thread = new Thread(Watch);
            thread.IsBackground = true;
            thread.Start();
        }

        void Watch()
        {
            while (true)
            {
                Thread.Sleep(1000);
                Dictionary<int, string> shells = Scan();
                foreach (KeyValuePair<int, string> shell in m_shells)
                {
                    if (!shells.ContainsKey(shell.Key))
                    {
                        Deliver(delegate { m_subscriber.Logoff(shell.Value, 0); });
                    }
                }
                foreach (KeyValuePair<int, string> shell in shells)
                {
                    if (!m_shells.ContainsKey(shell.Key))
                    {
                        Deliver(delegate { m_subscriber.Logon(shell.Value, 0); });
                        Deliver(delegate { m_subscriber.PostShell(shell.Value, 0); });
                    }
                }
                m_shells = shells;
            }
        }

        /// <summary>A subscriber's failure is its own; the watcher goes on.</summary>
        static void Deliver(ThreadStart call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SENS stand-in: subscriber failed: " + e.Message);
            }
        }

        /// <summary>Every explorer process by pid, with the name of the user that owns it.</summary>
        static Dictionary<int, string> Scan()
        {
            Dictionary<int, string> shells = new Dictionary<int, string>();
            foreach (Process process in Process.GetProcessesByName("explorer"))
            {
                try
                {
                    UnixFileSystemInfo info = UnixFileSystemInfo.GetFileSystemEntry("/proc/" + process.Id);
                    shells[process.Id] = info.OwnerUser.UserName;
                }
                catch (Exception)
                {
                    // The process ended while it was looked at.
                }
            }
            return shells;
        }
    }
}
