using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), DebuggerNonUserCode, CompilerGenerated]
public sealed class ReportResources
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	internal ReportResources()
	{
	}

	public static ResourceManager GetResourceManager()
	{
		if(resourceMan == null)
		{
			resourceMan = new ResourceManager(CacheDecoder.LookupString(1405831609), typeof(ReportResources).Assembly);
		}
		return resourceMan;
	}

	public static CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	public static void SetResourceCulture(CultureInfo culture)
	{
		resourceCulture = culture;
	}

	public static string ResourceText001()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831570), resourceCulture);
	}

	public static string ResourceText002()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831650), resourceCulture);
	}

	public static string ResourceText003()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831622), resourceCulture);
	}

	public static string ResourceText004()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831471), resourceCulture);
	}

	public static string ResourceText005()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831429), resourceCulture);
	}

	public static string ResourceText006()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831544), resourceCulture);
	}

	public static string ResourceText007()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831341), resourceCulture);
	}

	public static string ResourceText008()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831304), resourceCulture);
	}

	public static string ResourceText009()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831319), resourceCulture);
	}

	public static string ResourceText010()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831411), resourceCulture);
	}

	public static string ResourceText011()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831230), resourceCulture);
	}

	public static string ResourceText012()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831185), resourceCulture);
	}

	public static string ResourceText013()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405831239), resourceCulture);
	}

	public static string ResourceText014()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833148), resourceCulture);
	}

	public static string ResourceText015()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833115), resourceCulture);
	}

	public static string ResourceText016()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833202), resourceCulture);
	}

	public static string ResourceText017()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833000), resourceCulture);
	}

	public static string ResourceText018()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832961), resourceCulture);
	}

	public static string ResourceText019()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833086), resourceCulture);
	}

	public static string ResourceText020()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833044), resourceCulture);
	}

	public static string ResourceText021()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832836), resourceCulture);
	}

	public static string ResourceText022()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832950), resourceCulture);
	}

	public static string ResourceText023()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832915), resourceCulture);
	}

	public static string ResourceText024()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832715), resourceCulture);
	}

	public static string ResourceText025()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832800), resourceCulture);
	}

	public static string ResourceText026()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832768), resourceCulture);
	}

	public static string ResourceText027()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832613), resourceCulture);
	}

	public static string ResourceText028()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832577), resourceCulture);
	}

	public static string ResourceText029()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832701), resourceCulture);
	}

	public static string ResourceText030()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832665), resourceCulture);
	}

	public static string ResourceText031()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832463), resourceCulture);
	}

	public static string ResourceText032()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832575), resourceCulture);
	}

	public static string ResourceText033()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832537), resourceCulture);
	}

	public static string ResourceText034()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832332), resourceCulture);
	}

	public static string ResourceText035()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832416), resourceCulture);
	}

	public static string ResourceText036()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832404), resourceCulture);
	}

	public static string ResourceText037()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832196), resourceCulture);
	}

	public static string ResourceText038()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832319), resourceCulture);
	}

	public static string ResourceText039()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405832261), resourceCulture);
	}

	public static string ResourceText040()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405834121), resourceCulture);
	}

	public static string ResourceText041()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405834208), resourceCulture);
	}

	public static string ResourceText042()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405834178), resourceCulture);
	}

	public static string ResourceText043()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405834033), resourceCulture);
	}

	public static string ResourceText044()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405834088), resourceCulture);
	}

	public static string ResourceText045()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405834052), resourceCulture);
	}

	public static string ResourceText046()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833895), resourceCulture);
	}

	public static string ResourceText047()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833860), resourceCulture);
	}

	public static string ResourceText048()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833980), resourceCulture);
	}

	public static string ResourceText049()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833920), resourceCulture);
	}

	public static string ResourceText050()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833762), resourceCulture);
	}

	public static string ResourceText051()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833745), resourceCulture);
	}

	public static string ResourceText052()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833802), resourceCulture);
	}

	public static string ResourceText053()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833648), resourceCulture);
	}

	public static string ResourceText054()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833703), resourceCulture);
	}

	public static string ResourceText055()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833517), resourceCulture);
	}

	public static string ResourceText056()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833483), resourceCulture);
	}

	public static string ResourceText057()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833573), resourceCulture);
	}

	public static string ResourceText058()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833541), resourceCulture);
	}

	public static string ResourceText059()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833401), resourceCulture);
	}

	public static string ResourceText060()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833452), resourceCulture);
	}

	public static string ResourceText061()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833437), resourceCulture);
	}

	public static string ResourceText062()
	{
		return GetResourceManager().GetString(CacheDecoder.LookupString(1405833279), resourceCulture);
	}
}
