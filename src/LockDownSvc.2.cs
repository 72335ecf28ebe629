using System.ServiceProcess;
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Media;
using COMAdmin;
using System.Security.Principal;
using System.Timers;

namespace LockDownSvc
{
  /*******************************************************************************************/
   partial class LockDownSvc : ServiceBase
   {
      /*******************************************************************************************/

      private System.ComponentModel.IContainer components = null;

      /*******************************************************************************************/
      private void InitializeComponent()
      {
         components = new System.ComponentModel.Container();
         this.ServiceName = Constant.LockDown;
      }

      /*******************************************************************************************/
      protected override void Dispose(bool disposing)
      {
         // The container is released only on an explicit dispose, not from a finalizer.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /*******************************************************************************************/
      LockDownBg m_bgWork = new LockDownBg();

      protected override void OnStart(string[] args)
      {
         // Start only logs; the timer started in the LockDownBg constructor does the real work.
         m_bgWork.Start();
      }

      protected override void OnStop()
      {
         // Stop sets the action to idle and kills the gui process if one was launched.
         m_bgWork.Stop();
      }
   }
}
