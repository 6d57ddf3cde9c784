/*
 * Holds a task's item flags, lock and enable switches and a view binding; each is read and written
 * through a get/set pair with no checks, and the binding starts as a new instance.
 */
using Zalsatra.Core.BaseTypes;

public sealed class TaskSettings
{
	private ItemFlags baseFile;
	private bool isLocked;
	private bool isEnabled;
	private ViewBinding settings=new ViewBinding();
	
	public TaskSettings()
	{}
	
	public ItemFlags GetBaseFile()
		{return baseFile;}
	public void SetBaseFile(ItemFlags value)
	{
		baseFile=value;
	}
	public bool GetIsLocked()
		{return isLocked;}
	public void SetIsLocked(bool value)
	{
		isLocked=value;
	}
	public bool GetIsEnabled()
		{return isEnabled;}
	public void SetIsEnabled(bool value)
	{
		isEnabled=value;
	}
	public ViewBinding GetSettings()
		{return settings;}
	public void SetSettings(ViewBinding value)
	{
		settings=value;
	}
}
