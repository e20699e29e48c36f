using System.Reflection;
using System.Runtime.CompilerServices;

// The About dialog shows the title, version and copyright of the manager.
[assembly: AssemblyTitle("TelvaTor Manager")]
[assembly: AssemblyProduct("TelvaTor")]
[assembly: AssemblyCompany("RalnoRia s.r.o.")]
[assembly: AssemblyCopyright("Copyright © RalnoRia s.r.o. 2010")]
[assembly: AssemblyVersion("1.0.0.0")]

// The tests drive the reader panel and the card objects as the window does.
[assembly: InternalsVisibleTo("Security.Tests")]
