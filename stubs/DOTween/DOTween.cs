// Stand-in for DOTween (DG.Tweening): the game only names the namespace in a using and calls none of its members.
// A namespace reaches another assembly only through a type in it, so it holds the library's entry class, empty.
namespace DG.Tweening
{
	internal static class DOTween { }
}
