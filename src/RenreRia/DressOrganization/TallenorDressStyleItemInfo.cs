namespace RenreRia.DressOrganization
{
	// One item of the dress catalogue: its id in its style pack, name, category, the model (or skin texture) that dresses it and its icon.
	public class TallenorDressStyleItemInfo
	{
		public int id;
		public string name;
		public string category;
		public string modelPack;
		public string modelItem;
		public string icon;
		public string iconInUiAtlas;
	}
}
