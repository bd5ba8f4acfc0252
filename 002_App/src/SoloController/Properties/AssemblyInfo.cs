using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("SoloController")]
[assembly: AssemblyProduct("SoloController")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
