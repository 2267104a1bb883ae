/*
 * Interactive entry point: it loads the history, asks whether to bump the version and for a
 * message, saves, then builds the binary; any exception is printed and the console waits for
 * Enter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
namespace GenVersion
{
    class Program
    {
        public static byte[] DecodeEncode(byte[] content, byte[] key)
        {


            byte[] rs = new byte[content.Length];
            Array.Copy(content, 0, rs, 0, content.Length);
            return rs;


        }


        static void Main(string[] args)
        {
            try
            {
                Gen gen = new Gen();
                string verstr = "";
                List<Version> vlist = gen.getVersions();
                // The last entry counts as current, and an empty list throws here and is caught
                // below.
                Version maxVer = vlist[vlist.Count-1];
                Console.WriteLine("版本号是否需要自增？Y/N");
                string  autoinc = Console.ReadLine();
                Console.WriteLine("请输入版本更新信息:");
                string msg = Console.ReadLine();
                // Any answer containing Y or y counts as yes, for example "yes".
                if (autoinc.Contains("Y")||autoinc.Contains("y"))
                {//新建
                    Version v1;
                    // Example: v1.2.3 gives v1.2.4. The ++ also changes maxVer, which is used
                    // afterwards only for naming the binary, since addVersion rereads the file.
                    v1 = new Version
                    {
                        first = maxVer.first,
                        second = maxVer.second,
                        third = ++maxVer.third
                    };
                    verstr = v1.getVersionString();
                    v1.message = msg;
                    v1.projectname = maxVer.projectname;
                    v1.itemname = maxVer.itemname;
                    gen.addVersion(v1);
                }
                else
                {//更新当前版本
                    verstr = maxVer.getVersionString();
                    // The message is appended to the existing text with no separator.
                    if (maxVer.message == null)
                        maxVer.message = msg;
                    else maxVer.message += msg;
                    gen.updateVersion(vlist);
                }
                Gen.GenFirm(maxVer.itemname,maxVer.projectname, verstr);

            }
            catch (Exception err)
            {
                Console.WriteLine("----------------");
                Console.WriteLine(err.ToString());
                Console.ReadLine();

            }
            return;
           
        }   
    }
}
