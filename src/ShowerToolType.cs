// The shower scene's tools, each one mission of the check list; None is no tool in use.
public enum ShowerToolType
{
	None,
	Shower_MessionBrush, Shower_MessionShampoo, Shower_MessionNozzle, Shower_MessionTowel,
	Shower_MessionBlower, Shower_MessionComb, Shower_MessionFlour, Shower_MessionPerfume
}
