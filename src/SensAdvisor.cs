/*
 * Subscribes to the system's logon notifications and turns each incoming call into a .NET event.
 * The constructor adds a transient subscription to the COM+ catalog that names this object as the
 * subscriber. After that, the event system calls the ISensLogon2 methods directly. Each method
 * wraps the user name and session id in SensLogon2EventArgs and raises its matching event, or does
 * nothing when no handler is attached.
 */
using System;
using COMAdmin;
using SensEvents;

namespace LockDownSvc
{
   /*************************************************************************************************/
   /// <summary>
   /// The user and session of a SENS logon notification.
   /// </summary>
   public class SensLogon2EventArgs : EventArgs
   {
      public string Username;
      /// <summary>
      /// Session id as reported with the notification; it tells apart several sessions of the same
      /// user.
      /// </summary>
      public uint SessionId;
   }

   /*************************************************************************************************/
   /// <summary>
   /// Receives the system's logon notifications: a COM+ transient subscription to SENS's
   /// ISensLogon2 event class, with this object as the subscriber, raises one event per method.
   /// </summary>
   public class SensAdvisor : ISensLogon2
   {
      // SENSGUID_EVENTCLASS_LOGON2
      private const string s_logon2EventClass = "{d5978650-5b9f-11d1-8dd2-00aa004abd5e}";

      /// <summary>
      /// All five share one signature, and each is raised by the ISensLogon2 method of the same
      /// meaning.
      /// </summary>
      public delegate void LogonEventHandler(object sender, SensLogon2EventArgs e);
      public delegate void LogoffEventHandler(object sender, SensLogon2EventArgs e);
      public delegate void SessionDisconnectEventHandler(object sender, SensLogon2EventArgs e);
      public delegate void SessionReconnectEventHandler(object sender, SensLogon2EventArgs e);
      public delegate void PostShellEventHandler(object sender, SensLogon2EventArgs e);

      public event LogonEventHandler OnLogon;
      public event LogoffEventHandler OnLogoff;
      public event SessionDisconnectEventHandler OnSessionDisconnected;
      public event SessionReconnectEventHandler OnSessionReconnected;
      public event PostShellEventHandler OnShellStarted;

      /***********************************************************************************************/
      public SensAdvisor()
      {
         COMAdminCatalogClass catalog = new COMAdminCatalogClass();
         // Transient subscriptions are the kind that hold a live subscriber object, set below,
         // rather than a class to create.
         ICatalogCollection subscriptions = (ICatalogCollection)catalog.GetCollection("TransientSubscriptions");
         ICatalogObject subscription = (ICatalogObject)subscriptions.Add();
         subscription.set_Value("EventCLSID", s_logon2EventClass);
         subscription.set_Value("Name", "LockDown logon subscription");
         // The subscriber is this instance, so the event system calls its methods and creates no
         // new object.
         subscription.set_Value("SubscriberInterface", this);
         // Nothing is registered until SaveChanges commits the new entry.
         subscriptions.SaveChanges();
      }

      /***********************************************************************************************/
      private SensLogon2EventArgs Args(string userName, uint sessionId)
      {
         return new SensLogon2EventArgs() { Username = userName, SessionId = sessionId };
      }

      /***********************************************************************************************/
      public void Logon(string bstrUserName, uint dwSessionId)
      {
         // Handlers run synchronously on the thread the event system calls in on, so a handler
         // that touches a form must marshal the call to the form's thread.
         if (OnLogon != null)
         {
            OnLogon(this, Args(bstrUserName, dwSessionId));
         }
      }

      public void Logoff(string bstrUserName, uint dwSessionId)
      {
         if (OnLogoff != null)
         {
            OnLogoff(this, Args(bstrUserName, dwSessionId));
         }
      }

      public void SessionDisconnect(string bstrUserName, uint dwSessionId)
      {
         if (OnSessionDisconnected != null)
         {
            OnSessionDisconnected(this, Args(bstrUserName, dwSessionId));
         }
      }

      public void SessionReconnect(string bstrUserName, uint dwSessionId)
      {
         if (OnSessionReconnected != null)
         {
            OnSessionReconnected(this, Args(bstrUserName, dwSessionId));
         }
      }

      public void PostShell(string bstrUserName, uint dwSessionId)
      {
         if (OnShellStarted != null)
         {
            OnShellStarted(this, Args(bstrUserName, dwSessionId));
         }
      }
   }
}
