/*
 * Presents an AvalonEdit editor's document as a data source in which each document line is one
 * record, record index i being line number i + 1. A cached string can stand in for the text:
 * GetText returns it while it is set, SetTextAndNotify sets it and raises
 * DataSourceContentsChanged, and Reset clears it. CountItems and GetAttributes map the editor
 * selection onto records, and IsAvailable and IsReady report the editor's undo and redo state. A
 * DataSourceReloadNeeded notification asks the user and, on Yes, re-imports the file through
 * Reload.
 */
using System;
using System.IO;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

public class TextEditorDataSource : GDataSource
{
    #region UI fields
    string cachedText;
    TextEditor editor;
    #endregion


    public TextEditorDataSource()
        : base()
    {
        EventBus.Subscribe(NotificationKind.DataSourceReloadNeeded, this, this, new EventHandler<ChangeArgs>((object l, ChangeArgs m) =>
        {
            if (AppHost.ShowErrorForDataSource(LogLevel3.Question, MessageResources2.mzi(), this, null, MessageOptions.YesNo) == DialogResult.Yes)
            {
                Reload();
            }
        }), 0);
    }


    public TextEditor GetEditor()
    {
        return this.editor;
    }

    public void SetEditor(TextEditor value)
    {
        this.editor = value;
    }


    public string GetCachedText()
    {
        return this.cachedText;
    }

    public void SetCachedText(string value)
    {
        this.cachedText = value;
    }


    #region Computed properties
    public string GetText()
    {
        if (cachedText != null)
        {
            // Logs when the cache and a non-empty editor document both hold text; the cache still
            // wins.
            if (GetEditor().Document.TextLength > 0)
            {
                Logger.Log(CacheDecoder.LookupString(1405695596));
            }

            return cachedText;
        } // if (this.cachedText != null)

        return GetEditor().Document.Text;
    }
    #endregion


    public override void Reset()
    {
        cachedText = null;
        // Clears the cache before resetting the owner, so later GetText calls read the editor
        // again.
        GetOwner().Reset();
    }

    public void SetTextAndNotify(string newText)
    {
        cachedText = newText;
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
    }


    #region GDataSource members


    /// <summary>
    /// Any exception, like any unknown scope, is logged and counts as zero records.
    /// </summary>
    public override int CountItems(DataScope q = DataScope.All)
    {
        try
        {
            switch (q)
            {
                case DataScope.All:
                    // All and Visible both count every document line.
                    return GetEditor().Document.LineCount;
                case DataScope.Selected:
                    int selectionStart = GetEditor().SelectionStart;
                    var startLocation = GetEditor().Document.GetLocation(selectionStart);
                    var endLocation = GetEditor().Document.GetLocation(selectionStart + GetEditor().SelectionLength);
                    // Any non-empty selection counts as one record. For example, a selection
                    // within one line from column 3 to 7 gives 7 > 3, which returns 1.
                    if (endLocation.Line > startLocation.Line || endLocation.Column > startLocation.Column)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                case DataScope.Visible:
                    return GetEditor().Document.LineCount;
                default:
                    Logger.Log(CacheDecoder.LookupString(1405695552), q.ToString(CacheDecoder.LookupString(1405707067)), this, null, Logger.LogOptions.None);
                    return 0;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405695423), q.ToString(CacheDecoder.LookupString(1405707067)), this, ex, Logger.LogOptions.None);
            return 0;
        }
    }

    public string GetLineText(int recordIndex)
    {
        DocumentLine line;
        try
        {
            // Any exception, such as an index outside the document, gives null.
            line = GetEditor().Document.GetLineByNumber(recordIndex + 1);
            return GetEditor().Document.GetText(line);
        }
        catch (Exception)
        {
            return null;
        }
    }

    public string GetLineText(CursorIndex index)
    {
        return GetLineText(index.GetIndex());
    }


    /// <summary>
    /// Removes the line's content and inserts the new text at that line's start offset.
    /// </summary>
    public void ReplaceLine(CursorIndex index, string newText)
    {
        var line = GetEditor().Document.GetLineByNumber(index.GetIndex() + 1);
        if (line != null)
        {
            GetEditor().Document.Remove(line);
            GetEditor().Document.Insert(line.Offset, newText);
        }
    }

    protected override DataObjectAttributes GetAttributes(StorageIndex index)
    {
        var retVal = DataObjectAttributes.None;

        if (HasItems())
        {
            var selectionStart = GetEditor().SelectionStart;
            var startLocation = GetEditor().Document.GetLocation(selectionStart);
            var endLocation = GetEditor().Document.GetLocation(selectionStart + GetEditor().SelectionLength);
            var index1 = index.GetValue() + 1;
            if (index1 >= startLocation.Line && index1 <= endLocation.Line)
            {
                retVal |= DataObjectAttributes.Selected;
            }
        }

        return retVal;
    }


    public override void SetTemporaryAttributes(StorageIndex q, DataObjectTemporaryAttributes m, bool? r)
    {
        // Only logs the object; no attribute is stored.
        Logger.LogObject(this);
    }

    public void Reload()
    {
        var state = new DocumentState();
        GetEngine().TryImport(this, state, null, null, Conversion.ImportMode.Default);
        // The last-modified time is taken from the file on disk after the import.
        SetLastModified(File.GetLastWriteTime(GetPath().GetPath()));
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
    }

    public override int GetKind()
    {
        // Returns the Selected count, which is 0 or 1.
        return CountItems(DataScope.Selected);
    }


    #region Indicators
    public override bool SetConfig(ContentDocument document)
    {
        return true;
    }

    /// <summary>
    /// Reports whether the editor can undo; with no editor this is false.
    /// </summary>
    public override bool IsAvailable()
    {
        if (GetEditor()?.CanUndo == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reports whether the editor can redo; with no editor this is false.
    /// </summary>
    public override bool IsReady()
    {
        if (GetEditor()?.CanRedo == true)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region Undos
    public void Undo3()
    {
        GetEditor()?.Undo();
    }
    public void Redo3()
    {
        GetEditor()?.Redo();
    }
    #endregion
    #endregion
}
