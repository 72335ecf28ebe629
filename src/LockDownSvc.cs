using System.ComponentModel;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Configuration.Install;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Media;
using COMAdmin;
using System.Security.Principal;
using System.Timers;

namespace LockDownSvc
{
    /// <summary>
    /// This represents the Windows Service Class.
    /// </summary>
    public partial class LockDownSvc : ServiceBase
    {

        LockDownBg m_lockDownBg = new LockDownBg();

        public LockDownSvc()
        {
            InitializeComponent();

            // Without this, the service control manager never calls OnSessionChange.
            CanHandleSessionChangeEvent = true;
            // Needed for OnShutdown to run. At machine shutdown OnStop is not called, so the
            // worker would otherwise not be stopped.
            CanShutdown = true;
        }


        public void GuiStart()
        {
            new LockDownFg();
        }


        protected override void OnStart(string[] args)
        {
            // Start only logs; the timer started in the LockDownBg constructor does the real work.
            m_lockDownBg.Start();
            base.OnStart(args);
        }

        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            base.OnSessionChange(changeDescription);
                
        }


        protected override void OnStop()
        {
            // Stop sets the action to idle and kills the gui process if one was launched.
            m_lockDownBg.Stop();
            base.OnStop();
        }

        protected override void OnShutdown()
        {
            // Stops the worker just as OnStop does.
            m_lockDownBg.Stop();
            base.OnShutdown();
        }



        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "LockDownSvc";
        }
    }
}
