/*
 * Gathers files with one extension from a directory tree, depth first: construct it with the
 * extension including its dot, call GetAllDirList on a root, then read the results from GetFiles.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace GenVersion
{
    public class FileSearchTool
    {
        List<FileInfo> list = new List<FileInfo>();
        string want = null;
        public FileSearchTool(string want) { this.want = want; }
        public FileInfo[] GetFiles() { return list.ToArray(); }
        public void GetAllDirList(string strBaseDir)
        {

            DirectoryInfo theFolder = new DirectoryInfo(strBaseDir);
            FileInfo[] thefileInfo = theFolder.GetFiles();
            foreach (FileInfo fInfo in thefileInfo)
            {
                // The match is ordinal and case-sensitive, and on the first hit the method leaves
                // this directory, so its subdirectories are not searched.
                if(fInfo.Extension==want)
                {
                    list.Add(fInfo);
                    return;
                }
            }
            DirectoryInfo[] dirInfo = theFolder.GetDirectories();

            foreach (DirectoryInfo dina in dirInfo)
            {
                GetAllDirList(dina.FullName);
            }
        }
    }
}
