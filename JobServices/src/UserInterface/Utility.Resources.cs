using System.Drawing;

namespace TalvoNix.UserInterface
{
	public static partial class Utility
	{
		/// <summary>The product's small image of the name (see ImageUtility.GetPickerImage).</summary>
		public static Image GetImage(string imageName, bool isScaled)
		{
			return ImageUtility.GetPickerImage(imageName, isScaled);
		}
	}

	public static partial class Variation
	{
		/// <summary>Stands for a reference whose value differs between the objects shown.</summary>
		public static readonly System.Guid VariationGuid = new System.Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");
	}
}
