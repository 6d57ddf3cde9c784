using System;
using System.IO;
using System.Text;
using Zalsatra.Core.Io;

/// <summary>
/// A text file of the program opened by path: open with an access and a sharing mode, read and
/// write lines, seek, delete and create. The other names (read, close, readLine, ...) are the same jobs
/// under the names that the older callers use.
/// </summary>
public sealed class FileHandle : IDisposable
{
	[Flags]
	public enum AccessKind
	{
		Read = 1,
		Write = 2,
		Create = 4,
		/// <summary>An existing file may be replaced after the user agrees.</summary>
		Pause = 8,
		SaveAs = 16,
		WriteOnly = 32
	}

	[Flags]
	public enum FileCheckOptions
	{
		None = 0,
		/// <summary>A missing file is reported to the user.</summary>
		Break = 1,
		Quiet = 2,
		Readable = 4,
		Csv = 8
	}

	/// <summary>How other writers and readers may share the open file.</summary>
	public enum LogWriterMode
	{
		/// <summary>Others may read.</summary>
		Default,
		/// <summary>The program holds the file open; its engines, which read and write it by its path, may
		/// open it beside.</summary>
		Exclusive,
		/// <summary>Others may read and write.</summary>
		None,
		/// <summary>Others may read; used for the single reader of a grid file.</summary>
		AscProcSingle
	}

	public enum OpenResult
	{
		Ok,
		NotFound,
		AccessDenied,
		Failed
	}

	public enum ReaderOrigin
	{
		Begin,
		Start = Begin,
		End
	}

	/// <summary>Reports a message about a path through the program's session.</summary>
	public sealed class MessageSink
	{
		public DialogResult ShowMessage(LogLevel3 level, string message, string argument, Exception exception, MessageOptions options)
		{
			return resolverFactory.ShowMessage(level, message, argument, exception, options);
		}
	}

	/// <summary>Asks the program's path checker whether a file may be written.</summary>
	public sealed class WriteCheck
	{
		public bool CanWrite(FileHandle file)
		{
			return DefaultProviderHolder.GetInstance().CanWrite(file);
		}
	}

	private static IResolverFactory resolverFactory;

	private GPathName path;
	private FileStream stream;
	private StreamReader reader;
	private StreamWriter writer;
	private Encoding encoding = Encoding.UTF8;
	private FileAccess access = FileAccess.ReadWrite;

	public FileHandle(GPathName path)
	{
		this.path = path;
	}

	public FileHandle(string path) : this(new GPathName(path))
	{
	}

	public static void SetResolverFactory(IResolverFactory factory)
	{
		resolverFactory = factory;
	}

	public static MessageSink GetMessageSink()
	{
		return new MessageSink();
	}

	public static WriteCheck GetWriteCheck()
	{
		return new WriteCheck();
	}

	public GPathName GetPathName()
	{
		return this.path;
	}

	public string GetFileName()
	{
		return this.path.GetPath();
	}

	public string GetDisplayName()
	{
		return this.path.GetFileNameOnly();
	}

	/// <summary>
	/// The encoding of what is read and written. The writer is made at the first write, so a file
	/// opened before its format gives the encoding (ExportService: Prepare, then SetEncoding) is
	/// written in it.
	/// </summary>
	public void SetEncoding(Encoding value)
	{
		this.encoding = value;
	}

	/// <summary>Gives the file name the extension (with or without its dot).</summary>
	public void SetExtension(string extension)
	{
		this.path = new GPathName(Path.ChangeExtension(this.path.GetPath(), extension));
	}

	public bool Exists()
	{
		return File.Exists(this.path.GetPath());
	}

	public bool IsFileExist()
	{
		return Exists();
	}

	public bool IsOpen()
	{
		return this.stream != null;
	}

	/// <summary>
	/// Opens the file. Write access with FileMode.Open opens the file or creates it when missing;
	/// what was open before is closed first. The error, if any, is handed back.
	/// </summary>
	public OpenResult Open(FileAccess access, FileMode mode, LogWriterMode share, out Exception error)
	{
		Close();
		error = null;
		if (access != FileAccess.Read && mode == FileMode.Open)
		{
			mode = FileMode.OpenOrCreate;
		}
		FileShare fileShare;
		switch (share)
		{
			case LogWriterMode.Exclusive:
			case LogWriterMode.None:
				fileShare = FileShare.ReadWrite;
				break;
			default:
				fileShare = FileShare.Read;
				break;
		}
		try
		{
			this.stream = new FileStream(this.path.GetPath(), mode, access, fileShare);
			this.access = access;
			if (access != FileAccess.Write)
			{
				this.reader = new StreamReader(this.stream, this.encoding, true, 4096, true);
			}
			return OpenResult.Ok;
		}
		catch (FileNotFoundException e)
		{
			error = e;
			return OpenResult.NotFound;
		}
		catch (DirectoryNotFoundException e)
		{
			error = e;
			return OpenResult.NotFound;
		}
		catch (UnauthorizedAccessException e)
		{
			error = e;
			return OpenResult.AccessDenied;
		}
		catch (IOException e)
		{
			error = e;
			return OpenResult.Failed;
		}
	}

	/// <summary>
	/// The access the file was last opened with (DataSourceManager gives a file opened only for
	/// reading a frozen source); it stays after Close.
	/// </summary>
	public FileAccess GetAccess()
	{
		return this.access;
	}

	public bool Open(FileAccess access, FileMode mode, LogWriterMode share)
	{
		return Open(access, mode, share, out Exception error) == OpenResult.Ok;
	}

	public bool read(FileAccess access, FileMode mode, LogWriterMode share)
	{
		return Open(access, mode, share);
	}

	/// <summary>Opens the file for writing, emptied.</summary>
	public bool OpenForWriting()
	{
		return Open(FileAccess.Write, FileMode.Create, LogWriterMode.Default);
	}

	/// <summary>Checks that the file can be written as a new file: it is created and let go again,
	/// so that a format that writes the file by its path (the Excel template's copy) finds no file
	/// there; the first write opens it anew.</summary>
	public bool Prepare()
	{
		if (!OpenForWriting())
		{
			return false;
		}
		Close();
		File.Delete(this.path.GetPath());
		return true;
	}

	/// <summary>Opens the file read and write and keeps others from writing it.</summary>
	public bool Lock()
	{
		if (IsOpen())
		{
			return true;
		}
		return Open(FileAccess.ReadWrite, FileMode.Open, LogWriterMode.Default);
	}

	public void Close()
	{
		if (this.writer != null)
		{
			this.writer.Flush();
			this.writer.Dispose();
			this.writer = null;
		}
		if (this.reader != null)
		{
			this.reader.Dispose();
			this.reader = null;
		}
		if (this.stream != null)
		{
			this.stream.Dispose();
			this.stream = null;
		}
	}

	public void close()
	{
		Close();
	}

	public void Dispose()
	{
		Close();
	}

	/// <summary>The next line, or null at the end of the file.</summary>
	public string ReadLine()
	{
		return this.reader.ReadLine();
	}

	public string readLine()
	{
		return ReadLine();
	}

	public string ReadRecord()
	{
		return ReadLine();
	}

	public string ReadToEnd()
	{
		return this.reader.ReadToEnd();
	}

	private StreamWriter Writer()
	{
		if (this.writer == null && this.access != FileAccess.Read)
		{
			if (this.stream == null)
			{
				OpenForWriting();
			}
			this.writer = new StreamWriter(this.stream, this.encoding, 4096, true);
		}
		return this.writer;
	}

	public bool Write(string text)
	{
		Writer().Write(text);
		return true;
	}

	public bool WriteText(string text)
	{
		return Write(text);
	}

	public bool WriteLine(string text)
	{
		Writer().WriteLine(text);
		return true;
	}

	/// <summary>Moves back to the beginning, or on to the end, of the file.</summary>
	public void Rewind(ReaderOrigin origin)
	{
		this.writer?.Flush();
		this.stream.Seek(0, origin == ReaderOrigin.End ? SeekOrigin.End : SeekOrigin.Begin);
		this.reader?.DiscardBufferedData();
	}

	public void Seek(ReaderOrigin origin)
	{
		Rewind(origin);
	}

	/// <summary>Moves to the end to append; the new position, or -1 when the file is not open.</summary>
	public long SeekToEnd()
	{
		if (!IsOpen())
		{
			return -1;
		}
		Rewind(ReaderOrigin.End);
		return this.stream.Position;
	}

	/// <summary>The read or write position in bytes.</summary>
	public long GetPosition()
	{
		this.writer?.Flush();
		return this.stream.Position;
	}

	/// <summary>The length in bytes of the open file, or of the file on disk when it is not open.</summary>
	public long GetLength()
	{
		if (IsOpen())
		{
			this.writer?.Flush();
			return this.stream.Length;
		}
		FileInfo info = new FileInfo(this.path.GetPath());
		return info.Exists ? info.Length : 0L;
	}

	public DateTime GetLastWriteTime()
	{
		return File.GetLastWriteTime(this.path.GetPath());
	}

	/// <summary>Deletes the file (closed first); true when it is gone.</summary>
	public bool Delete()
	{
		Close();
		try
		{
			File.Delete(this.path.GetPath());
			return true;
		}
		catch (Exception e)
		{
			ShowMessage(LogLevel3.Error, e.Message, this, e, MessageOptions.None);
			return false;
		}
	}

	/// <summary>Creates the file empty when it does not exist; true when it exists afterwards.</summary>
	public bool CreateIfMissing()
	{
		if (Exists())
		{
			return true;
		}
		if (!Open(FileAccess.Write, FileMode.CreateNew, LogWriterMode.Default, out Exception error).Equals(OpenResult.Ok))
		{
			ShowMessage(LogLevel3.Error, error.Message, this, error, MessageOptions.None);
			return false;
		}
		Close();
		return true;
	}

	/// <summary>True when the file may be written here, asked of the program's path checker.</summary>
	public bool CanWrite()
	{
		return GetWriteCheck().CanWrite(this);
	}

	/// <summary>
	/// An existing file is replaced only when the user agrees; it is then deleted. True when the
	/// file may be written new.
	/// </summary>
	public bool ConfirmOverwrite()
	{
		return PathUtil.CanCreateFile(this, AccessKind.Pause);
	}

	/// <summary>Reports a message about this file with its path.</summary>
	public DialogResult ShowMessage(LogLevel3 level, string message, FileHandle file, Exception exception, MessageOptions options)
	{
		return GetMessageSink().ShowMessage(level, message, file?.GetPathName()?.GetPath(), exception, options);
	}

	public override string ToString()
	{
		return this.path.GetPath();
	}
}
