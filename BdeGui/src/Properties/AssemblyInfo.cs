using System.Runtime.CompilerServices;

// The tests drive BDEManager, which is internal, as BdeGui does.
[assembly: InternalsVisibleTo("Security.Tests")]
