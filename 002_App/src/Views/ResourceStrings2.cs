using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Views
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[DebuggerNonUserCode]
	public sealed class ResourceStrings2
	{
		private static ResourceManager resourceManager;
		private static CultureInfo culture;

		internal ResourceStrings2()
		{
		}

		public static ResourceManager GetResourceManager()
		{
			if (resourceManager == null)
			{
				resourceManager = new ResourceManager(StringLookup.Get(-1417933393), typeof(ResourceStrings2).Assembly);
			}
			return resourceManager;
		}

		public static CultureInfo GetCulture()
		{
			return culture;
		}

		public static void SetCulture(CultureInfo value)
		{
			culture = value;
		}

		public static string LocalizedText01
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417922971), culture); }
		}

		public static string LocalizedText02
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417923179), culture); }
		}

		public static string LocalizedText03
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417923138), culture); }
		}

		public static string LocalizedText04
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417923157), culture); }
		}

		public static string LocalizedText05
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933317), culture); }
		}

		public static string LocalizedText06
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933334), culture); }
		}

		public static string LocalizedText07
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933548), culture); }
		}

		public static string LocalizedText08
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933505), culture); }
		}

		public static string LocalizedText09
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933536), culture); }
		}

		public static string LocalizedText10
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933497), culture); }
		}

		public static string LocalizedText11
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933460), culture); }
		}

		public static string LocalizedText12
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933679), culture); }
		}

		public static string LocalizedText13
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933645), culture); }
		}

		public static string LocalizedText14
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933613), culture); }
		}

		public static string LocalizedText15
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933582), culture); }
		}

		public static string LocalizedText16
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933793), culture); }
		}

		public static string LocalizedText17
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933816), culture); }
		}

		public static string LocalizedText18
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933782), culture); }
		}

		public static string LocalizedText19
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933742), culture); }
		}

		public static string LocalizedText20
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417933726), culture); }
		}

		public static string LocalizedText21
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417935950), culture); }
		}

		public static string LocalizedText22
		{
			get { return GetResourceManager().GetString(StringLookup.Get(-1417935915), culture); }
		}
	}
}
