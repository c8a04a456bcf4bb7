// The store products, in the order of GamePluginManager's bundle id array, which the value indexes.
public enum GameStoreProductId
{
	Unlock_All,					// fullversion
	SceneLimitation_Feed,		// party
	SceneLimitation_Hospital,	// doctor
	SceneLimitation_Photo,		// covershoot
	SceneLimitation_Shower,		// spa
	Dresses,					// allitems
	RemoveAds,					// noads
	AllPonies					// ponies
}
