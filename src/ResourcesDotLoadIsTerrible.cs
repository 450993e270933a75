using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// On Awake, walks every folder under Application.dataPath, collects the .mov files, and logs any
/// that Resources.Load cannot find.
/// </summary>
public class ResourcesDotLoadIsTerrible : MonoBehaviour {
	// Weird I know

	public bool keepExtension;

	string resourcesPath;

	void Awake()
	{
		resourcesPath = Application.dataPath;
		Debug.Log(Directory.GetCurrentDirectory());

		// You have parent dircs

		List<string> dirs = new List<string>();
		getAllDirectories(resourcesPath, dirs);	// Fills list

		Debug.Log(dirs.Count);

		// Get all mov files, not recursively, only adds them to a list
		List<string> movList = new List<string>();
		getAllMovFiles(dirs, movList);

		Debug.Log(movList.Count);

		// Isolate length of path name so resources.Load can do its job
		List<string> formatedStuff = formatFileNames(movList);
		foreach(string s in formatedStuff)
		{
			Debug.Log(s);
			if (!Resources.Load(s))
			{
				Debug.Log(s + " is coming up null using Resources.Load( path )."); 
			}
		}
	}

	List<string> formatFileNames(List<string> tList)
	{
		List<string> tFormatted = new List<string>();

		foreach(string s in tList)
		{
			if (s.Contains("Resources"))
			{
				Debug.Log(s);

				// This is the path that will be used in resources.Load();
				string formattedName = s.Substring(s.IndexOf("Resources") + "Resources".Length + 1);

				// remove .mov if specified
				if (!keepExtension)
				{
					// Resources.Load paths omit the extension, so "Clips/intro.mov" becomes
					// "Clips/intro".
					formattedName = formattedName.Remove(formattedName.IndexOf(".mov"));
				}

				tFormatted.Add(formattedName);
			}
		}

		return tFormatted;
	}

	void getAllMovFiles(List<string> tDirs, List<string> tList)
	{
		foreach(string s in tDirs)
		{
			string[] files = Directory.GetFiles(s);

			foreach(string file in files)
			{
				if (file.EndsWith(".mov"))
				{
					tList.Add(file);
				}
			}
		}
	}

	/// <summary>
	/// Depth-first walk that adds each parent before its children, starting with tPath itself.
	/// </summary>
	void getAllDirectories(string tPath, List<string> tList)
	{
		if (Directory.Exists(tPath))
		{
			tList.Add(tPath);

			foreach(string s in Directory.GetDirectories(tPath))
			{
				getAllDirectories(s, tList);			// Not as efficient ... makes me want to poop!
			}
		}
	}
}
