using System.Runtime.CompilerServices;

// The tests drive the updater's internal classes (downloads, setup information, events).
[assembly: InternalsVisibleTo("LORDELIX.Tests")]
