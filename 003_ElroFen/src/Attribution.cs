using System.Reflection;
[assembly: AssemblyCompany ("DORLETRA")]
[assembly: AssemblyProduct ("Belmelor PPC 2.0")]
[assembly: AssemblyTrademark ("DORLETRA")]
[assembly: AssemblyTitle ("Belmelor PPC 2.0")]
[assembly: AssemblyDescription ("")]
[assembly: AssemblyConfiguration ("")]
[assembly: AssemblyVersion ("1.0.0.0")]
