// Stand-in for the Java runtime's java.io.File: a path with the length and delete calls GenerateMSProject makes.
namespace java.io
{
    public class File
    {
        readonly string m_Path;

        public File(string pathname)
        {
            m_Path = pathname;
        }

        /// <summary>Size in bytes, or 0 when no such file exists.</summary>
        public long length()
        {
            System.IO.FileInfo info = new System.IO.FileInfo(m_Path);
            return info.Exists ? info.Length : 0;
        }

        /// <summary>Deletes the file; false when it does not exist or cannot be deleted.</summary>
        public bool delete()
        {
            try
            {
                if (!System.IO.File.Exists(m_Path))
                    return false;
                System.IO.File.Delete(m_Path);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        internal string Path
        {
            get { return m_Path; }
        }
    }
}
