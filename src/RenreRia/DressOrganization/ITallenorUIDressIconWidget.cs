namespace RenreRia.DressOrganization
{
	// The UI icon linked to a dress item, which shows whether that item is worn.
	public interface ITallenorUIDressIconWidget
	{
		bool Selected { get; set; }
	}
}
