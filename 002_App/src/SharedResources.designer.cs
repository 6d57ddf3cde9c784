using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode, CompilerGenerated]
internal sealed class SharedResources
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	internal SharedResources()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if(resourceMan == null)
		{
			resourceMan = new ResourceManager(CacheDecoder.LookupString(1405788508), typeof(SharedResources).Assembly);
		}

		return resourceMan;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	internal static void SetResourceCulture(CultureInfo culture)
	{
		resourceCulture = culture;
	}
}
