// The tests reach the Service's own steps behind the licence check (request, post, reply parsing).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
