// Stand-in for the Java runtime's java.io.FileInputStream: reads the bytes of a java.io.File.
namespace java.io
{
    public class FileInputStream
    {
        readonly System.IO.FileStream m_Stream;

        /// <summary>Opens the file for reading; throws FileNotFoundException when it does not exist.</summary>
        public FileInputStream(File file)
        {
            m_Stream = new System.IO.FileStream(file.Path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
        }

        /// <summary>
        /// Reads up to b.Length bytes into b and returns how many were read, or -1 at the end of
        /// the file.
        /// </summary>
        public int read(byte[] b)
        {
            if (b.Length == 0)
                return 0;
            int count = m_Stream.Read(b, 0, b.Length);
            return count == 0 ? -1 : count;
        }

        public void close()
        {
            m_Stream.Close();
        }
    }
}
