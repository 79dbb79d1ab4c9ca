/*
 * Builds a manifest that maps each file under a root directory to its MD5 hash, writes it as XML,
 * and reads such XML back into a dictionary. MakeVersionList walks the directory tree, sorts the
 * paths, normalizes slashes and hashes each file. MakeVersionFile turns that dictionary into
 * Version elements under Root and passes the document to SaveXmlFile. GetVersionList does the
 * reverse for a loaded XmlDocument. Hashes are uppercase hex from BytesToHex, so the two
 * directions compare alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace ver
{
    public class Versioner
    {
        public static Dictionary<string, string> MakeVersionList(string rootPath)
        {
            List<string> files = new List<string>();
            // Keys keep the rootPath prefix exactly as passed in, so two lists only line up if
            // they were built from the same root string.
            string[] fileList = Directory.GetFiles(rootPath, "*.*", SearchOption.AllDirectories);
            foreach (string f in fileList)
            {
                if (f != null)
                {
                    files.Add(f);
                }
            }

            // Sorting fixes the order in which files are hashed and inserted, so repeated runs
            // over the same tree add entries in the same sequence.
            files.Sort();

            Dictionary<string, string> verList = new Dictionary<string, string>();
            foreach (string f in files)
            {
                // The normalized path is used both to open the file and as the key. Windows file
                // APIs accept forward slashes.
                string f1 = RegularPath(f);
                string hash = Md5File(f1);
                // The dictionary is keyed by path, so two files with identical content both stay.
                if (hash != null)
                    verList.Add(f1, hash);
            }

            return verList;
        }

        public static void MakeVersionFile(Dictionary<string, string> verList, string versionFile)
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            // DocumentElement is still null here, so the declaration is simply appended and ends
            // up as the first node, ahead of Root.
            doc.InsertBefore(dec, doc.DocumentElement);

            XmlElement ele1 = doc.CreateElement("Root");
            doc.AppendChild(ele1);

            foreach (KeyValuePair<string, string> pair in verList)
            {
                string fhash = pair.Value;
                string f1 = pair.Key;

                XmlElement ele = doc.CreateElement("Version");

                if (ele != null)
                {
                    XmlAttribute a = doc.CreateAttribute("Hash");
                    if (a != null)
                    {
                        a.Value = fhash;
                        ele.Attributes.Append(a);
                    }

                    XmlAttribute a2 = doc.CreateAttribute("File");
                    if (a != null)
                    {
                        a2.Value = f1;
                        ele.Attributes.Append(a2);
                    }

                    ele1.AppendChild(ele);
                }
            }

            SaveXmlFile(doc, versionFile);
        }

        public static void SaveXmlFile(XmlDocument doc, string file)
        {
            XmlWriterSettings setting = new XmlWriterSettings();
            // The false argument omits the UTF-8 byte order mark from the written file.
            setting.Encoding = new UTF8Encoding(false);
            setting.Indent = true;

            XmlWriter writer = XmlWriter.Create(file, setting);
            doc.Save(writer);
            // Closing the writer flushes buffered output. Without it the file can be left
            // incomplete.
            writer.Close();
        }

        public static Dictionary<string, string> GetVersionList(XmlDocument doc)
        {
            Dictionary<string, string> verList = new Dictionary<string, string>();
            XmlNodeList nodeList = doc.SelectNodes("/Root/Version");
            foreach (object obj in nodeList)
            {
                XmlElement ele = (XmlElement)obj;
                // Uppercasing makes hashes written in lowercase by other tools match the uppercase
                // output of BytesToHex.
                string fhash = ele.GetAttribute("Hash").ToUpper();
                string fpath = ele.GetAttribute("File");
                // GetAttribute returns an empty string, not null, for a missing attribute. Such an
                // element is therefore added under an empty key, and a second one throws on Add.
                if (fhash != null && fpath != null)
                    verList.Add(fpath, fhash);
            }

            return verList;
        }

        public static string Md5(string str)
        {
            // Encoding.Default depends on the runtime and platform, so non-ASCII strings can hash
            // differently on different machines.
            byte[] bytes = Encoding.Default.GetBytes(str);
            HashAlgorithm md5 = MD5.Create();

            byte[] hashBytes = md5.ComputeHash(bytes);
            string strResult = BytesToHex(hashBytes);
            return strResult;
        }

        public static string Md5File(string file)
        {
            // A missing file yields null, which MakeVersionList skips instead of adding.
            if (File.Exists(file) == false)
            {
                return null;
            }

            FileStream stream = File.OpenRead(file);
            if (stream == null)
            {
                return null;
            }

            HashAlgorithm md5 = MD5.Create();
            byte[] hashBytes = md5.ComputeHash(stream);
            stream.Close();
            string strResult = BytesToHex(hashBytes);
            return strResult;
        }

        public static string Sha1(string str)
        {
            byte[] bytes = Encoding.Default.GetBytes(str);
            HashAlgorithm sha1 = SHA1.Create();

            byte[] hashBytes = sha1.ComputeHash(bytes);
            string strResult = BytesToHex(hashBytes);
            return strResult;
        }

        public static string Sha1File(string file)
        {
            if (File.Exists(file) == false)
            {
                return null;
            }

            FileStream stream = File.OpenRead(file);
            if (stream == null)
            {
                return null;
            }

            HashAlgorithm sha1 = SHA1.Create();

            byte[] hashBytes = sha1.ComputeHash(stream);
            stream.Close();
            string strResult = BytesToHex(hashBytes);
            return strResult;
        }

        public static string BytesToHex(byte[] bytes)
        {
            string result = "";
            foreach (byte b in bytes)
            {
                // Each byte becomes two uppercase hex digits, so byte 10 gives "0A" and a 16-byte
                // MD5 digest gives 32 characters.
                result += string.Format("{0:X2}", b);
            }

            return result;
        }

        public static string RegularPath(string path)
        {
            string path1 = path.Replace('\\', '/');
            // A single replacement pass turns "a\\b//c" into "a/b/c". A run of three slashes
            // shrinks only to two.
            return path1.Replace("//", "/");
        }

        public static string m_md5File = "md5.txt";
        public static string m_verFile = "version.xml";
        public static string m_resPath = "resources";
    }
}
