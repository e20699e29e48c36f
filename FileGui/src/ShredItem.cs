using System;
using System.Windows.Forms;
using System.IO;
using cz.ralnoria.telvator.utils.gui;

namespace cz.ralnoria.telvator.file
{
	/// <summary>
	/// A path to shred, with a flag telling whether it is a directory.
	/// </summary>
	public class ShredItem
	{
		public string Path
		{
			get;
			private set;
		}

		public bool IsDirectory
		{
			get;
			private set;
		}

		public ShredItem( string path, bool isDir )
		{
			Path = path;
			IsDirectory = isDir;
		}

		public override string ToString()
		{
			// Directories are shown in square brackets so they stand out in the list.
			if( IsDirectory )
				return "[" + Path + "]";
			else
				return Path;
		}

		public static bool operator == (ShredItem a, ShredItem b)
		{
			// If both arguments reference the same object it is trivially equal
			if( object.ReferenceEquals( a, b ) )
				return true;

			// If either argument is null, return whether or not both are null
			if( (object)a == null )
				return (object)b == null;

			// Return true if the fields match:
			return a.Equals( b );
		}

		public static bool operator != ( ShredItem a, ShredItem b )
		{
			return !(a == b);
		}

		/// <summary>
		/// Two items are equal only when both path and directory flag match; the path comparison is
		/// case-sensitive.
		/// </summary>
		public override bool Equals( object obj )
		{
			return (obj is ShredItem) ?
				(Path == ((ShredItem)obj).Path && IsDirectory == ((ShredItem)obj).IsDirectory) :
				base.Equals( obj );
		}

		/// <summary>
		/// Hashes the path only, which keeps equal items on equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return Path.GetHashCode();
		}
	}
}
