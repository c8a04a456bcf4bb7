using UnityEngine;

namespace RenreRia.DressOrganization
{
	// A dress category of the catalogue and where the dress scene brings the character to show it.
	public class TallenorDressGlobalCatetoryInfo
	{
		public string name;
		public Vector3 focusPos;
		public float focusScale;
		public float focusAngle;
	}
}
