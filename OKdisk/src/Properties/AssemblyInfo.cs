using System.Reflection;
using System.Runtime.CompilerServices;

// Read by the About dialog (title, copyright, version) and by the driver check
// (Application.ProductVersion, which new Version(...) parses).
[assembly: AssemblyTitle("OKdisk")]
[assembly: AssemblyProduct("OKdisk")]
[assembly: AssemblyCompany("RalnoRia s.r.o.")]
[assembly: AssemblyCopyright("Copyright © RalnoRia s.r.o. 2010")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0.0")]

// The tests drive the wizards' dialogs as the window does.
[assembly: InternalsVisibleTo("Security.Tests")]
