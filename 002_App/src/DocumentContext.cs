/*
 * Holds a GPathName, a SettingAttribute.AttributeKind options value, a Layer and an
 * IProjectFileService. Each is stored and returned by a plain get/set pair with no checks. The
 * constructor sets nothing, so every field stays at its default until its setter runs.
 */
using Zalsatra.Core.Io;

public sealed class DocumentContext
{
	private GPathName m_path;
	private SettingAttribute.AttributeKind m_options;
	private Layer m_layer;
	private IProjectFileService m_projection;

	public DocumentContext()
	{
	}

	public GPathName GetPath()
	{
		return m_path;
	}

	public void SetPath(GPathName value)
	{
		m_path = value;
	}

	public SettingAttribute.AttributeKind GetOptions()
	{
		return m_options;
	}

	public void SetOptions(SettingAttribute.AttributeKind value)
	{
		m_options = value;
	}

	public Layer GetLayer()
	{
		return m_layer;
	}

	public void SetLayer(Layer value)
	{
		m_layer = value;
	}

	public IProjectFileService GetProjection()
	{
		return m_projection;
	}

	public void SetProjection(IProjectFileService value)
	{
		m_projection = value;
	}
}
