using System.Runtime.CompilerServices;

// The filter transformer is internal; its tests reach it.
[assembly: InternalsVisibleTo("Seagull.Data.Configuration.Tests")]
