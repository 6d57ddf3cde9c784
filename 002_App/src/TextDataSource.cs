/*
 * A text-file data source that saves through plugin loaders. SubmitSave writes to the current path
 * through the engine, and SaveToDataFile asks for a path first. An unnamed source is always sent
 * to the dialog. The two methods call each other, and clearing the unnamed flag before the inner
 * SubmitSave ends that recursion.
 */
using Zalsatra.Core.Io;

public sealed class TextDataSource : TextEditorDataSource
{
	/// <summary>
	/// Loaders are static and created on first use for each mode, with the contents type of
	/// whichever instance asks first, then shared by all instances.
	/// </summary>
	private static PluginLoader readLoader;

	private static PluginLoader writeLoader;

	public TextDataSource()
	{
	}

	public bool SaveToDataFile(GPathName path)
	{
		// Only a null path opens the dialog; a non-null path saves nothing and returns false.
		if (path == null)
		{
			SaveDialogHandler dialog = new SaveDialogHandler(DialogBase.DialogKind.DataFile);
			if (dialog.SaveFile(CreateContext(PluginLoader.LoadMode.Write)))
			{
				GPathName previousPath = GetPath();
				// The saved unnamed state is taken from IsUnnamed and is restored as it was.
				bool previousUnnamed = IsUnnamed();
				SetUnnamed(false);
				SetPathName(dialog.GetFileName());
				if (SubmitSave(ContentBox.None))
				{
					return true;
				}
				SetPathName(previousPath);
				SetUnnamed(previousUnnamed);
			}
		}
		return false;
	}

	public bool SubmitSave(ContentBox box)
	{
		if (IsUnnamed())
		{
			return SaveToDataFile(null);
		}
		ContentDocument document = CreateContext(PluginLoader.LoadMode.Write);
		document.SetPath(GetPath());
		document.SetContainer(box);
		ViewContext context = new ViewContext();
		context.SetLayout(document);
		// The transform's outcome is not checked; SubmitSave reports true once the request has
		// been made.
		GetEngine().TryTransform(this, context, Conversion.TransferMode.Save);
		return true;
	}

	public override ContentDocument CreateContext(PluginLoader.LoadMode mode)
	{
		ContentDocument document;
		switch (mode)
		{
			case PluginLoader.LoadMode.Write:
				if (writeLoader == null)
				{
					writeLoader = new PluginLoader(GetContentsType(), mode);
				}
				document = new ContentDocument(writeLoader);
				break;
			case PluginLoader.LoadMode.Read:
				if (readLoader == null)
				{
					readLoader = new PluginLoader(GetContentsType(), mode);
				}
				document = new ContentDocument(readLoader);
				break;
			default:
				Logger.Log(CacheDecoder.LookupString(1405695538), this, null, Logger.LogOptions.None);
				return null;
		}
		return document;
	}
}
