using System.Runtime.CompilerServices;

// The hubs' members and the manufacturer picker are internal; the host program (examples) and
// the tests reach them as the client shell did.
[assembly: InternalsVisibleTo("Examples")]
[assembly: InternalsVisibleTo("LORDELIX.Tests")]
