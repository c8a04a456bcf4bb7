namespace RenreRia.DressOrganization
{
	// The switches of a model pack: locked until a store product releases it, hidden from the dress UI.
	public class TallenorDressModelPackConfigurationData
	{
		public bool locked;
		public bool hidden;

		public TallenorDressModelPackConfigurationData(bool pLocked, bool pHidden)
		{
			locked = pLocked;
			hidden = pHidden;
		}
	}
}
