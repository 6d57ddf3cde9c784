using App.Views;

public static class FileOpenDialogs
{
    /// <summary>
    /// Checks if the file exists and asks whether to create the file, append data, or cancel.
    /// </summary>
    /// <param name="pathname"> File to open.</param>
    /// <param name="owner"> Owner of the dialog.</param>
    public static FileOpenMode ShowOpenDialog(FileHandle pathname, DialogOwner owner)
    {
        FileOpenMode ret;

        // The dialog runs inside this scope, and the scope is disposed before returning on every
        // path.
        using (new DefaultOptions())
        {
            // A missing file is created without asking, because nothing can be overwritten.
            if (!pathname.IsFileExist())
                ret = FileOpenMode.OpenCreate;
            else
            {
                LevellingDialog t = new LevellingDialog();
                t.SetFile(pathname);
                LevellingDialog i_Dlg_ = t;

                i_Dlg_.ShowDialog();

                // Handle the user choice.
                switch (i_Dlg_.GetResult())
                {
                    case FileOpenMode.OpenCancel:
                        ret = FileOpenMode.OpenCancel;
                        break;
                    case FileOpenMode.OpenCreate:
                        // Create on an existing file needs a second confirmation; declining it
                        // cancels rather than appending.
                        if (pathname.ConfirmOverwrite())
                            ret = FileOpenMode.OpenCreate;
                        else
                            ret = FileOpenMode.OpenCancel;
                        break;
                    case FileOpenMode.OpenAppend:
                        ret = FileOpenMode.OpenAppend;
                        break;
                    // Any unexpected dialog result is logged and treated as cancel, so the file is
                    // never touched by mistake.
                    default:
                        Logger.Log("Unknow the User choice-CheckOpenIdiag.",
                             i_Dlg_.GetResult(), null, Logger.LogOptions.None);
                        ret = FileOpenMode.OpenCancel;
                        break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Checks if the file holds a record of this extension and format.
    /// </summary>
    /// <param name="pathname">File to check.</param>
    /// <param name="extension">file extension. E.g ".txt","csv"</param>
    /// <param name="format">File format, null if not checked</param>
    public static bool IsMatchingRecord(FileHandle pathname, string extension, string format)
    {
        using (IniFile ini = new IniFile(pathname.GetPathName()))
        {
            FileHeader header = RecordFormat.ReadRecord(ini);
            // A file without readable settings is never a match.
            if (header == null)
                return false;

            ini.HasSection(CacheDecoder.LookupString(1405700709));
            if (header.GetKind() == CacheDecoder.LookupString(1405706637) && header.GetExtension() == extension)
            {
                // A null format matches any format as long as the kind and extension match.
                if (format != null)
                    return header.GetFormat() == format;
                return true;
            }
        }
        return false;
    }
}
