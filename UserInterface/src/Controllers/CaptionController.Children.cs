using System;
using System.Collections.Generic;

namespace TalvoNix.UserInterface
{
	public partial class CaptionController
	{
		private static readonly Dictionary<string, string> mChildCaptions = new Dictionary<string, string>();

		/// <summary>Keeps the caption a window type gives one of its children (a tab) as designed.</summary>
		public static void SetChildCaption(Type formType, string childName, string caption)
		{
			lock (mChildCaptions)
			{
				mChildCaptions[GetChildKey(formType, childName)] = caption;
			}
		}

		/// <summary>The caption of the child (a tab) of the window type as designed; the child's name when none was kept.</summary>
		public static string GetChildCaption(Type formType, string childName)
		{
			string caption;
			lock (mChildCaptions)
			{
				if (!mChildCaptions.TryGetValue(GetChildKey(formType, childName), out caption))
				{
					caption = childName;
				}
			}
			return caption;
		}

		private static string GetChildKey(Type formType, string childName)
		{
			return formType.FullName + "." + childName;
		}
	}
}
