using System.Runtime.CompilerServices;

// SelectionForm.Selections is internal: the example program and the tests read it.
[assembly: InternalsVisibleTo("ElraLia.Estimate.Launcher.Example")]
[assembly: InternalsVisibleTo("Tools.Tests")]
