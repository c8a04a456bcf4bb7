// Stand-in for HOTween (Holoville.HOTween): the game only names the namespace in a using and calls none of its members, so the namespace is all there is.
namespace Holoville.HOTween
{
}
