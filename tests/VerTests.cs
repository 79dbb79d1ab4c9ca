/*
 * Checks the Versioner helpers end to end. A temp folder with known files is hashed into a
 * path-to-hash dictionary, written as an XML manifest, and read back. Separate tests pin the hash,
 * hex and path helpers against fixed inputs. Each test makes its own randomly named temp folder or
 * file, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ver;
using Xunit;

public class VerTests
{
	/// <summary>
	/// The two files under sub share the content "ay", so the test can show that equal content
	/// gives equal hashes even when the names differ.
	/// </summary>
	static string NewFolder()
	{
		string root = Path.Combine(Path.GetTempPath(), "vertest_" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(root, "sub"));
		File.WriteAllText(Path.Combine(root, "b.txt"), "bee");
		File.WriteAllText(Path.Combine(root, "sub", "a.txt"), "ay");
		File.WriteAllText(Path.Combine(root, "sub", "c.txt"), "ay");
		return root;
	}

	[Fact]
	public void MakeVersionListAndFile_WriteTheManifestOfAFolder()
	{
		string root = NewFolder();
		Dictionary<string, string> list = Versioner.MakeVersionList(root);

		string b = Versioner.RegularPath(Path.Combine(root, "b.txt"));
		string a = Versioner.RegularPath(Path.Combine(root, "sub", "a.txt"));
		string c = Versioner.RegularPath(Path.Combine(root, "sub", "c.txt"));
		// Root files come before subfolder files, and a.txt comes before c.txt.
		Assert.Equal(new[] { b, a, c }, list.Keys.ToArray());
		Assert.Equal(Versioner.Md5File(a), list[a]);
		Assert.Equal(list[a], list[c]);
		Assert.All(list.Values, k => Assert.Equal(k.ToUpperInvariant(), k));

		string file = Path.Combine(root, "version.xml");
		Versioner.MakeVersionFile(list, file);
		byte[] bytes = File.ReadAllBytes(file);
		// The first byte must be '<', so the manifest is written without a UTF-8 byte-order mark.
		Assert.Equal((byte)'<', bytes[0]);
		string text = Encoding.UTF8.GetString(bytes);
		Assert.Contains("\n  <Version Hash=\"" + list[b] + "\" File=\"" + b + "\" />", text);
	}

	[Fact]
	public void GetVersionList_ReadsAManifestBack()
	{
		string root = NewFolder();
		Dictionary<string, string> list = Versioner.MakeVersionList(root);
		string file = Path.Combine(root, "version.xml");
		Versioner.MakeVersionFile(list, file);

		XmlDocument doc = new XmlDocument();
		doc.Load(file);
		Assert.Equal(list, Versioner.GetVersionList(doc));

		// The Other element is skipped, and the lowercase hash ab12 comes back as AB12.
		doc.LoadXml("<Root><Version Hash=\"ab12\" File=\"x/y\"/><Other Hash=\"cd\" File=\"z\"/></Root>");
		Assert.Equal(new Dictionary<string, string> { { "x/y", "AB12" } }, Versioner.GetVersionList(doc));
	}

	[Fact]
	public void Hashes_OfTextAndFiles()
	{
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Versioner.Md5("abc"));
		Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", Versioner.Sha1("abc"));
		Assert.Equal("0AFF", Versioner.BytesToHex(new byte[] { 0x0A, 0xFF }));

		string file = Path.Combine(Path.GetTempPath(), "vertest_" + Path.GetRandomFileName());
		File.WriteAllText(file, "abc");
		Assert.Equal(Versioner.Md5("abc"), Versioner.Md5File(file));
		Assert.Equal(Versioner.Sha1("abc"), Versioner.Sha1File(file));

		File.Delete(file);
		// Hashing a deleted file returns null instead of throwing.
		Assert.Null(Versioner.Md5File(file));
		Assert.Null(Versioner.Sha1File(file));
	}

	[Fact]
	public void RegularPath_UsesForwardSlashes()
	{
		Assert.Equal("a/b/c", Versioner.RegularPath("a\\b//c"));
		// "a///b" becomes "a//b", so a run of slashes is shrunk by one non-overlapping pass of
		// pairs, not collapsed to a single slash.
		Assert.Equal("a//b", Versioner.RegularPath("a///b"));
	}
}
