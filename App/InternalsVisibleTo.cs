using System.Runtime.CompilerServices;

// The tests reach the library's internal framing and block classes.
[assembly: InternalsVisibleTo("Tests")]
