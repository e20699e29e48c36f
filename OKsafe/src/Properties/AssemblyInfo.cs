using System.Reflection;
using System.Runtime.CompilerServices;

// Read by the About dialog and by the application settings (company and product name the folder).
[assembly: AssemblyTitle("TelvaTorSafe")]
[assembly: AssemblyProduct("TelvaTorSafe")]
[assembly: AssemblyCompany("RalnoRia s.r.o.")]
[assembly: AssemblyCopyright("Copyright © RalnoRia s.r.o. 2010")]
[assembly: AssemblyVersion("1.0.0.0")]

// The tests drive the database classes and the HTTP service, which are internal, as OKsafe does.
[assembly: InternalsVisibleTo("Security.Tests")]
