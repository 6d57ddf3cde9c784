using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
public sealed class ResourceStrings4
{
	private static ResourceManager m_resourceMan;

	private static CultureInfo m_resourceCulture;

	internal ResourceStrings4()
	{
	}
	
	public static ResourceManager GetResourceManager()
	{
		if (m_resourceMan == null)
		{
			m_resourceMan = new ResourceManager(CacheDecoder.LookupString(1405804336), typeof(ResourceStrings4).Assembly);
		}
		return m_resourceMan;
	}

	public static CultureInfo GetResourceCulture()
	{
		return m_resourceCulture;
	}

	public static void SetResourceCulture(CultureInfo value)
	{
		m_resourceCulture = value;
	}
}
