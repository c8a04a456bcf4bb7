// What a hospital treatment target is.
public enum GameHospitalSickType { Thorn, Tray, Blot, Injection, Scar, ThermometerCheck, XRayCheck, EchometerCheck }
