// The hospital scene's treatments, each one mission of the check list; None is no treatment going on.
public enum GameHospitalMessionType
{
	None,
	WashMession, ClipMession, InjectionMession, SprayMession, ThermometerMession,
	XRayMession, MedicineMession, WoundplastMession, EchormeterMession
}
