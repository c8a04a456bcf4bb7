// The feed scenes' items and interactions. Saved counts are keyed by the names, never the numbers.
public enum GameFeedCategory
{
	None,		// nothing to suggest
	Non,		// no interaction going on
	Grass, Water, Carrot, Icecream, Grape, Lemon, Lolly, Apple, Cake, Cookies,
	Gift, Nozzle, Sleep, Stroke, WantToRace, WantToHospital, WantToShower, Toyball, Radio,
	Trumpet, Headset, Book, Dummy, Draw, Mirror, mCamera, Kiss
}
