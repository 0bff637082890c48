// Stand-in for the third-party Winterdom FileMap library (Winterdom.IO.FileMap), which no
// registry serves here. It holds only the members that TestResultsReader calls and hands
// the work on to .NET's System.IO.MemoryMappedFiles: a read-only mapping of a file and a
// stream over a view of it.
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Winterdom.IO.FileMap
{
	/// <summary>
	/// The protection asked for when a file is mapped.
	/// </summary>
	public enum MapProtection
	{
		PageReadOnly
	}

	/// <summary>
	/// The access asked for when a view of a mapped file is made.
	/// </summary>
	public enum MapAccess
	{
		FileMapRead
	}

	/// <summary>
	/// Thrown when a file cannot be mapped.
	/// </summary>
	public class FileMapIOException : IOException
	{
		public FileMapIOException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	/// <summary>
	/// A file mapped into memory for reading.
	/// </summary>
	public class MemoryMappedFile
	{
		private System.IO.MemoryMappedFiles.MemoryMappedFile _map;
		private Stream _view;

		private MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile map)
		{
			_map = map;
		}

		/// <summary>
		/// Maps the first size bytes of the named file read-only.
		/// </summary>
		public static MemoryMappedFile Create(string fileName, MapProtection protection, long size)
		{
			try
			{
				return new MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile.CreateFromFile(fileName, FileMode.Open, null, size, MemoryMappedFileAccess.Read));
			}
			catch (IOException e)
			{
				throw new FileMapIOException("Cannot map " + fileName + ": " + e.Message, e);
			}
		}

		/// <summary>
		/// Returns a readable, seekable stream over size bytes of the file from offset on.
		/// </summary>
		public Stream MapView(MapAccess access, long offset, long size)
		{
			_view = _map.CreateViewStream(offset, size, MemoryMappedFileAccess.Read);
			return _view;
		}

		/// <summary>
		/// Releases the view and the mapping.
		/// </summary>
		public void Close()
		{
			if (_view != null)
			{
				_view.Dispose();
				_view = null;
			}
			_map.Dispose();
		}
	}
}
