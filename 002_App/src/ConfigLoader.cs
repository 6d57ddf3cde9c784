/*
 * Holds a configuration entry's caption, its edit, delete and save flags, a loaded flag, and a
 * pair of settings objects built from a SyncService. The constructor creates both settings objects
 * and, when it is given a service, synchronizes that service with no document context. LoadFile
 * reads an INI file into the AdjustmentSettings object. The static parse helpers show a warning
 * when parsing fails.
 */
using System;
using System.IO;

public sealed class ConfigLoader
{
  string mCaption;
  bool mEditable;
  bool mDeletable;
  bool mSavable;
  AdjustmentSettings mOptions;
  ProtocolSettings2 mContext;
  bool mLoaded;
  internal ConfigLoader() : this(null)
  {
  }

  /// <summary>
  /// Both settings objects are created even when rService is null, which is what the parameterless
  /// constructor passes; synchronization runs only for a non-null service.
  /// </summary>
  internal ConfigLoader(SyncService rService)
  {
    SetOptions(new AdjustmentSettings(rService));
    SetContext(new ProtocolSettings2(rService));

    if (rService != null)
    {
      ApplyConfig(rService, null);
    }
  }
  public string GetCaption()
  {
    return mCaption;
  }

  public void SetCaption(string rName)
  {
    mCaption = rName;
  }

  public bool GetEditable()
  {
    return mEditable;
  }

  public void SetEditable(bool rEditable)
  {
    mEditable = rEditable;
  }

  public bool GetDeletable()
  {
    return mDeletable;
  }

  public void SetDeletable(bool aDeletable)
  {
    mDeletable = aDeletable;
  }

  public bool GetSavable()
  {
    return mSavable;
  }

  public void SetSavable(bool rNew)
  {
    mSavable = rNew;
  }

  public AdjustmentSettings GetOptions()
  {
    return mOptions;
  }

  public void SetOptions(AdjustmentSettings rNew)
  {
    mOptions = rNew;
  }

  public ProtocolSettings2 GetContext()
  {
    return mContext;
  }

  public void SetContext(ProtocolSettings2 rNew)
  {
    mContext = rNew;
  }

  public bool GetLoaded()
  {
    return mLoaded;
  }

  public void SetLoaded(bool rNew)
  {
    mLoaded = rNew;
  }

  /// <summary>
  /// Returns the result of int.TryParse; on failure a warning is shown through AppHost before false
  /// is returned, and rI keeps whatever value TryParse left in it.
  /// </summary>
  public static bool TryParseInt(string rS, out int rI)
  {
    if (int.TryParse(rS, out rI))
      return true;
    AppHost.ShowErrorMessage(LogLevel3.Warning, string.Format(LocalizedStrings.ResourceString239(), rI), null, null, MessageOptions.None);
    return false;
  }
  public static bool TryParseDouble(string rS, out double rD)
  {
    if (double.TryParse(rS, out rD))
      return true;
    AppHost.ShowErrorMessage(LogLevel3.Warning, string.Format(LocalizedStrings.ResourceString239(), rD), null, null, MessageOptions.None);
    return false;
  }

  /// <summary>
  /// Passes rContext straight to Synchronize and always returns true; the constructor calls it with
  /// a null context.
  /// </summary>
  public bool ApplyConfig(SyncService rService, DocumentContext rContext)
  {
    rService.Synchronize(rContext);
    return true;
  }
  public bool 
    LoadFile(FileHandle rFs)
  {
    // The file is opened read-only, and on an open failure false is returned without touching the
    // options. The finally block disposes the file on every path, including that early return and
    // any exception from LoadSettings.
    IniFile Settings = new IniFile(rFs.GetFileName());
    try
    {
      if (!Settings.Open(FileAccess.Read))
        return false;
      GetOptions().LoadSettings(Settings);
    }
    finally
    {
            Settings.Dispose();
    }
    return true;
  }
}
