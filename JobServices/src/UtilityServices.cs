using System;
using System.Linq;

namespace TalvoNix.UtilityServices.Configuration
{
	/// <summary>A currency as other parts see it.</summary>
	public interface ICurrency
	{
		Guid UID { get; }

		string Name { get; }

		/// <summary>Units of this currency to one unit of the job's default currency.</summary>
		double ConversionRate { get; }
	}

	/// <summary>
	/// Versions of the product. Versions that start with a year (2003.2, 2004.1, ...) came before the
	/// numbered ones (10.0, ..., 21.5.0.3).
	/// </summary>
	public static class BidBuildVersion
	{
		/// <summary>The version that writes the job data.</summary>
		public static readonly string CurrentVersion = "21.5.0.3";

		public const string kVersion2003_2_1 = "2003.2.1";

		/// <summary>
		/// True when version is older than other. No version counts as the oldest.
		/// </summary>
		public static bool IsVersionOlder(string version, string other)
		{
			return Compare(version, other) < 0;
		}

		private static int Compare(string x, string y)
		{
			int[] a = Parse(x);
			int[] b = Parse(y);
			for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
			{
				int ai = (i < a.Length ? a[i] : 0);
				int bi = (i < b.Length ? b[i] : 0);
				if (ai != bi)
				{
					return ai.CompareTo(bi);
				}
			}
			return 0;
		}

		/// <summary>
		/// The parts of a version, led by its era: 0 for none, 1 for a year version, 2 for a numbered one.
		/// </summary>
		private static int[] Parse(string version)
		{
			if (String.IsNullOrEmpty(version))
			{
				return new[] { 0 };
			}
			int[] parts = version.Split('.').Select(p => { int n; return (int.TryParse(p, out n) ? n : 0); }).ToArray();
			int era = (parts[0] >= 2000 ? 1 : 2);
			return new[] { era }.Concat(parts).ToArray();
		}
	}
}
