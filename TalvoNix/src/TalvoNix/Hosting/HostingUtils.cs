/*
 * Works out, once and in the static constructor, which host name the site runs under and whether
 * it is an Azure host, and splits an optional SQL server resource id from app settings into
 * subscription, resource group and server name. The host comes from an app setting unless a "host"
 * command-line argument carries semicolon-separated key=value pairs with transport "wss" and a
 * host entry. Every property is get-only and set here. A resource id that does not match the
 * pattern throws from the static constructor, so any later use of the class fails with
 * TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;

using static TalvoNix.CommonStrings.Tokens;

namespace TalvoNix.Hosting {
	public static class HostingUtils {
		static HostingUtils() {
			WebSiteHost = GetWebSiteHost();
			// A null or empty host yields false before ToLower is called.
			IsAzureHost = (!string.IsNullOrEmpty(WebSiteHost) && WebSiteHost.ToLower().Contains(Uris.AzureUriIndicator));
			AzureSqlServerResource = ConfigurationManager.AppSettings[EstimateAppSettingKeys.SqlServerNameKey];

			// No setting leaves IsAzureSqlServer false and the three parts null.
			if(!string.IsNullOrEmpty(AzureSqlServerResource)) {
				var match = mUseAzureRegex.Match(AzureSqlServerResource);
				IsAzureSqlServer = match.Success;
				if(!IsAzureSqlServer) throw new ArgumentException($@"Unexpected value received for sqlServerResourceId, [{AzureSqlServerResource}] does not match Azure SQL server resource id pattern."
					, nameof(AzureSqlServerResource)
					);
				// Example:
				// "/subscriptions/s1/resourceGroups/g1/providers/Microsoft.Sql/servers/db1" gives
				// s1, g1 and db1; the regex was built by its field initializer, which runs before
				// this constructor body.
				AzureSqlSubscription = match.Groups["sub"].Value;
				AzureSqlResourceGroup = match.Groups["rg"].Value;
				AzureSqlServerName = match.Groups["sql"].Value;
			}
		}
		private static string GetWebSiteHost() {
			var hostname = ConfigurationManager.AppSettings[EstimateAppSettingKeys.EstimateAppServerNameKey];
			string hostArgValue;

			// Example: the argument "host=transport=wss;host=web01" splits at its first '=' only,
			// then into "transport"→"wss" and "host"→"web01", so hostname becomes "web01".
			if (TryGetArgument("host", out hostArgValue)) {
				var hostElements = ExtractElements(hostArgValue);

				// Keys match without regard to case, but the transport value must be exactly
				// "wss".
				if (hostElements.TryGetValue("transport", out var transport) && transport == "wss" &&
					hostElements.TryGetValue("host", out var hostForWss))
					hostname = hostForWss;
			}

			return hostname;

			bool TryGetArgument(string key, out string value) {
				// Every argument, including the executable path, becomes a key; one without '='
				// maps to null, and two sharing a key in any case make ToDictionary throw.
				var map = Environment.GetCommandLineArgs()
					.Select(arg => arg.Split(new char[] { '=' }, 2))
					.ToDictionary(parts => parts.FirstOrDefault(), parts => parts.Skip(1).FirstOrDefault(), StringComparer.OrdinalIgnoreCase);
				return map.TryGetValue(key, out value);
			}

			IDictionary<string, string> ExtractElements(string value) => value.Split(';')
				.Select(part => part.Split(new char[] { '=' }, 2))
				.ToDictionary(arr => arr.FirstOrDefault(), arr => arr.Skip(1).FirstOrDefault(), StringComparer.OrdinalIgnoreCase);
		}

		private static readonly System.Text.RegularExpressions.Regex mUseAzureRegex = new System.Text.RegularExpressions.Regex(@"^/subscriptions/(?<sub>[^/]+)/resourceGroups/(?<rg>[^/]+)/providers/Microsoft.Sql/servers/(?<sql>[^/]+)$"
			, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		public static string WebSiteHost { get; }
		public static bool IsAzureHost { get; }
		public static bool IsAzureSqlServer { get; }
		public static string AzureSqlServerResource { get; }
		public static string AzureSqlSubscription { get; }
		public static string AzureSqlResourceGroup { get; }
		public static string AzureSqlServerName { get; }
	}
}
