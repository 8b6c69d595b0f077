/*
 * Recursively copies a directory tree into a target directory, creating the target and overwriting
 * files with the same name. It does nothing when the source is missing.
 */
namespace BuildLandBusiness
{
    // 整体迁移文件夹
    public class CopyDirClass
    {
        public static void CopyDir(string srcPath, string aimPath)
        {
            System.IO.DirectoryInfo srcDir = new System.IO.DirectoryInfo(srcPath);
            if (!srcDir.Exists)
            {
                return;
            }

            // Adds a trailing separator so names can be appended directly. An empty aimPath throws
            // here, because index -1 is read.
            if (aimPath[aimPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
            {
                aimPath += System.IO.Path.DirectorySeparatorChar;
            }
            if (!System.IO.Directory.Exists(aimPath))
            {
                System.IO.Directory.CreateDirectory(aimPath);
            }

            string[] fileList = System.IO.Directory.GetFileSystemEntries(srcPath);

            // 遍历所有的文件和目录
            foreach (string file in fileList)
            {
                // Subdirectories recurse with the joined path; everything else is copied as a
                // file.
                if (System.IO.Directory.Exists(file))
                {
                    CopyDir(file, aimPath + System.IO.Path.GetFileName(file));
                }
                else
                {
                    // The true argument overwrites an existing target file instead of failing.
                    System.IO.File.Copy(file, aimPath + System.IO.Path.GetFileName(file), true);
                }
            }
        }
    }
}
