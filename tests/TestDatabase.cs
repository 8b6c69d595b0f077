using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BuildLandBusiness.Tests
{
    /// <summary>
    /// Points the library at a fresh copy of the template for each test, as the program's settings
    /// form does, and clears the files the library keeps beside the program.
    /// </summary>
    public abstract class TestDatabase : IDisposable
    {
        protected readonly string DbPath;

        protected TestDatabase()
        {
            string name = GetType().Name;
            DbPath = Application.StartupPath + "\\Data\\" + name + ".mdb";
            File.Copy(Application.StartupPath + "\\Data\\Bl_Model.MDB", DbPath, true);
            foreach (string file in new[] { "config.ini", "sysParameters.ini", "copy.txt", "sysPar.ini" })
                File.Delete(Application.StartupPath + "\\" + file);
            SysParams.SetConnection(DbPath, "");
        }

        public virtual void Dispose()
        {
            File.Delete(Application.StartupPath + "\\config.ini");
        }

        protected static string Guid36()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
