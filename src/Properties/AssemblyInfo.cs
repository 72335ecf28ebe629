using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("LockDown")]
[assembly: AssemblyDescription("Limit User Time")]
[assembly: AssemblyCompany("Alex Example")]
[assembly: AssemblyProduct("LockDown")]
[assembly: AssemblyCopyright("Copyright © Alex Example 2010")]
[assembly: ComVisible(false)]
[assembly: Guid("3f1b6a52-8d0e-4c57-9a41-6e2d7c9b0f13")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("LockDownSvc.Tests")]
