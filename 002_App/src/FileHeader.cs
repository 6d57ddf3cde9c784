/// <summary>
/// The head section of a file of the program (RecordFormat.ReadRecord/WriteRecordHeader): the
/// program's kind mark, the file type and its format, the project code and name, and the time stamps.
/// A file is the program's when its kind mark is the program's own.
/// </summary>
public sealed class FileHeader
{
    public string FileVersion;
    public string ProjCode;
    public string ProjName;
    public string CreateTime;
    public string ModifyTime;
    public string FileTag;
    public string ExportTime;
    public int ExportCode;

    /// <summary>The program's kind mark read from the file.</summary>
    public string GetKind() => FileVersion;

    /// <summary>The file type (its extension), kept as the project code.</summary>
    public string GetExtension() => ProjCode;

    public void SetFileType(string value) => ProjCode = value;

    /// <summary>The format of the file, kept as the project name.</summary>
    public string GetFormat() => ProjName;

    public void SetFileVersion(string value) => ProjName = value;
}
