using System.ServiceProcess;
using System.Configuration.Install;

namespace LockDownSvc
{
    partial class LockDownSvc : System.ServiceProcess.ServiceBase
    {
   }
}
