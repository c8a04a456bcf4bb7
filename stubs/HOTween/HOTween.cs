// Stand-in for HOTween (Holoville.HOTween): the game only names the namespace in a using and calls none of its members.
// A namespace reaches another assembly only through a type in it, so it holds the library's entry class, empty.
namespace Holoville.HOTween
{
	internal static class HOTween { }
}
