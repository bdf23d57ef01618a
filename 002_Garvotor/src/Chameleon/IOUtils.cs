/*
 * Reads or writes a whole text file as one string.
 */
using System.IO;



namespace Chameleon {
    public static class IOUtils {
        
        public static string Load(string path) {
            // A missing file yields null rather than an exception, so callers must check for it.
            if (!File.Exists(path)) {
                return null;
            }
            
            var reader = new StreamReader(path);
            var jstonString =  reader.ReadToEnd();
            reader.Close();
            return jstonString;
        }

        public static void Save(string path, string str){
            // FileMode.Create replaces the contents of any existing file.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    writer.Write(str);
                }
            }
        }
    }
}
