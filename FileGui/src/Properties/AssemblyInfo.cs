using System.Runtime.CompilerServices;

// The tests drive the wizard's pages through FileWizard's internal fields, as the pages do.
[assembly: InternalsVisibleTo("Security.Tests")]
