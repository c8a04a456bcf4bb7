using System.Collections.Generic;

namespace RenreRia.DressOrganization
{
	// A style pack of the catalogue: its name, the UI atlas of its icons and its items.
	public class TallenorDressStylePackInfo
	{
		public string name;
		public string iconUiAtlas;
		public List<TallenorDressStyleItemInfo> items = new List<TallenorDressStyleItemInfo>();
	}
}
