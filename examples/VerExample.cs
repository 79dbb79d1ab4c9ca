/*
 * Builds a version file for a folder with Versioner, loads it back as XML and prints each entry's
 * value and key, then the count. The folder and file default to Versioner's m_resPath and
 * m_verFile.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ver;

static class VerExample
{
	public static void Run(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : Versioner.m_resPath;
		string file = args.Length > 1 ? args[1] : Versioner.m_verFile;

		Versioner.MakeVersionFile(Versioner.MakeVersionList(folder), file);

		XmlDocument doc = new XmlDocument();
		doc.Load(file);
		Dictionary<string, string> list = Versioner.GetVersionList(doc);
		foreach (KeyValuePair<string, string> pair in list)
			Console.WriteLine(pair.Value + " " + pair.Key);
		Console.WriteLine(list.Count + " files");
	}
}
