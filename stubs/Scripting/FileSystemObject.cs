// Stand-in for the Windows Scripting Runtime's Scripting.FileSystemObject, a COM server that this
// machine lacks. Mono's CreateObject makes this class by its ProgId. Only the members that
// Module1 calls: GetFile(path).Attributes, which sets the file's attributes for real.
using System.IO;
using System.Runtime.InteropServices;

namespace Scripting
{
    [ProgId("Scripting.FileSystemObject")]
    public class FileSystemObject
    {
        public File GetFile(string path)
        {
            return new File(path);
        }
    }

    public class File
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        // 0 is Normal, 2 Hidden, as in the Scripting Runtime's attribute values.
        public int Attributes
        {
            set
            {
                System.IO.File.SetAttributes(path, value == 0 ? FileAttributes.Normal : (FileAttributes)value);
            }
        }
    }
}
