/*
 * Splits path strings into directory and name and edits extensions by looking only at the last
 * separator or dot. The file system is never touched.
 */
using UnityEngine;
using System;

public static class FileUtil
{
	
	//---------------------------------------------------------
	
	public static string GetFilePath(string strFilename)
	{
		// A forward slash anywhere wins, and a backslash is searched only when no slash exists. So
		// "a\b/c\d" splits at the slash and gives "a\b".
		int index = strFilename.LastIndexOf("/", StringComparison.InvariantCulture); //UNIX
		if (index == -1)
		{	
			index = strFilename.LastIndexOf("\\", StringComparison.InvariantCulture); //WINDOWS
		}
		if (index == -1)
		{
			return string.Empty;
		}
		return strFilename.Substring(0, index);
	}
	
	//---------------------------------------------------------
	
	public static string GetFileName(string strFilename)
	{
		int index = strFilename.LastIndexOf("/", StringComparison.InvariantCulture); //UNIX
		if (index == -1)
		{
			index = strFilename.LastIndexOf("\\", StringComparison.InvariantCulture); //WINDOWS
		}
		if (index == -1)
		{
			return strFilename;
		}
		// For "dir/file.txt" the index is 3, so this takes 8 characters from index 4 and gives
		// "file.txt".
		return strFilename.Substring(index + 1, strFilename.Length - index - 1);
	}
	
	//---------------------------------------------------------
	
	public static string ExtractFileExt(string strFilename)
	{
		// Returns the text before the last dot, so "a/b.tar.gz" gives "a/b.tar".
		int index = strFilename.LastIndexOf(".", StringComparison.InvariantCulture);
		if (index != -1)
		{
			return strFilename.Substring(0, index);
		}
		return strFilename;
	}
	
	//---------------------------------------------------------
	
	public static string ChangeFileExt(string strFilename, string strExt)
	{
		int index = strFilename.LastIndexOf('.');
		if (index != -1)
		{
			// strExt replaces everything from the dot on, so it needs its own dot: ("a.txt",
			// ".bak") gives "a.bak". A name with no dot comes back unchanged.
			return strFilename.Substring(0, index) + strExt;
		}
		return strFilename;
	}
	
	//---------------------------------------------------------
	
	public static string GetFileExt(string strFilename)
	{
		int index = strFilename.LastIndexOf('.');
		if (index != -1)
		{
			// The dot is kept, so "a.txt" gives ".txt". With no dot, the whole input is returned.
			return strFilename.Substring(index, strFilename.Length - index);
		}
		return strFilename;
	}
}
