/*
 * Keeps a version history in FirmwareVersion.json, resolved against the working directory, and
 * builds a firmware binary. getVersions parses the file into the shared history field. addVersion
 * rereads the file before appending, while updateVersion writes whatever list it is given, and
 * both overwrite the whole file. GenFirm needs exactly one .axf file under the parent directory,
 * converts it to a .bin through ProcessTool, and rewrites the output through DecodeEncode.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Script;
using System.Web.Script.Serialization;
using System.Collections.Generic;
namespace GenVersion
{
    class Gen
    {
        /// <summary>
        /// Mirrors the JSON root object, whose versions array holds the entries.
        /// </summary>
        private struct VersionHistory { public List<Version> versions; };
        /// <summary>
        /// StreamReader throws FileNotFoundException when the file is absent, so a missing history
        /// surfaces as an exception.
        /// </summary>
        private string streamRead()
        {
            string txt = "";
            StreamReader sr = null;

            if (File.Exists("FirmwareVersion.json"))
            {
                sr = new StreamReader("FirmwareVersion.json");
            }
            else
            {
                sr = new StreamReader("FirmwareVersion.json");
            }
            txt = sr.ReadToEnd();
            sr.Dispose();
            sr.Close();
            return txt;
        }
        /// <summary>
        /// Creating the writer truncates the file, and nothing reaches disk until the caller
        /// disposes it.
        /// </summary>
        private StreamWriter streamWriter()
        {
            StreamWriter sw = null;
            if (File.Exists("FirmwareVersion.json"))
            {
                sw = new StreamWriter("FirmwareVersion.json");
            }
            else
            {
                sw = new StreamWriter("FirmwareVersion.json");
            }
            return sw;
        }
        public List<Version> getVersions()
        {
            string json = streamRead();
            JsonParserWeb web = new JsonParserWeb();

            history = web.Deserialize(json);
            return history.versions;

        }
        public void addVersion(Version v)
        {
            JsonParserWeb web = new JsonParserWeb();
            List<Version> vlist =  getVersions();
            // The writer is opened only after getVersions has read the file, because opening it
            // truncates the content that still has to be read.
            StreamWriter sw = streamWriter();
            vlist.Add(v);
            history.versions = vlist;
            string json = web.Serialize(history);
            sw.Write(json);
            sw.Dispose();
            sw.Close();

        }
        public void updateVersion(List<Version> versions)
        {
            JsonParserWeb web = new JsonParserWeb();
            StreamWriter sw = streamWriter();

            history.versions = versions;
            string json = web.Serialize(history);
            sw.Write(json);
            sw.Dispose();
            sw.Close();

        }
        private VersionHistory history;

        private class JsonParserWeb
        {
            public string Serialize(VersionHistory obj)
            {

                JavaScriptSerializer serializer = new JavaScriptSerializer();
              // 将对象序列化为 JSON 字符串
                return serializer.Serialize(obj);
            }
            public VersionHistory Deserialize(string json)
            {
                // An empty file is rejected with an exception rather than producing a default
                // history.
                if (json == "") throw new Exception("没有数据");
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Deserialize<VersionHistory>(json);
            }
        }

        /// <summary>
        /// Returns a new array holding a byte-for-byte copy of content.
        /// </summary>
        public static byte[] DecodeEncode(byte[] content, byte[] key)
        {


            byte[] rs = new byte[content.Length];
            Array.Copy(content, 0, rs, 0, content.Length);
            return rs;


        }
        public static void GenFirm(string itemname,string projectname,string firmwareVersion)
        {
            FileSearchTool fs = new FileSearchTool(".axf");
            // Searches the parent of the working directory and everything below it.
            fs.GetAllDirList("../");
            var tmplist = fs.GetFiles();
            //查到文件夹中的axf文件
            if (tmplist.Length < 1)
            {
                Console.WriteLine("#Error  : 您的文件夹中没有任何固件！！！！！！！！！！！！！！！！！！！！！！");
                return;
            }
            else if (tmplist.Length > 1)
            {
                Console.WriteLine("#Error  : 您的文件夹中固件数量过多！！！！！！！！！！！！！！！！！！！！！！");

                return;
            }
            Console.WriteLine("您的代码将会生成用于更新的二进制文件");
            // Example: item "A", project "B", version "v1.2.4" gives "Bridefen-A-B-v1.2.4.bin".
            string outputname = "Bridefen-"+itemname+"-"+projectname+"-"+firmwareVersion+".bin";
            // Double quotes inside either path are backslash-escaped so that each path stays a
            // single quoted argument.
            ProcessTool pt = new ProcessTool("fromelf",
                String.Format("--bin  \"{0}\" --output \"{1}\" ",tmplist[0].FullName.Replace("\"", "\\\""),
                outputname.Replace("\"", "\\\"")));
            // Execute blocks until the converter exits, and opening the output afterwards throws
            // if no file was written.
            pt.Execute();
            StreamReader sr = new StreamReader(outputname);
            byte[] content = new byte[sr.BaseStream.Length];
            sr.BaseStream.Read(content, 0, content.Length);
            sr.Close();
            content = DecodeEncode(content, System.Text.Encoding.UTF8.GetBytes("KEY_PLACEHOLDER"));
            // A new writer truncates the file, and the copied bytes go through its base stream
            // without text encoding.
            StreamWriter wr = new StreamWriter(outputname);
            wr.BaseStream.Write(content, 0, content.Length);
            wr.Close();
            Console.WriteLine("已生成固件【 "+outputname + " 】，请在Keil工程文件同级目录下面进行查看");
        }
    }
}
