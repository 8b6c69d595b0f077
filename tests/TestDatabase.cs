using System;
using System.Globalization;
using System.IO;
using System.Threading;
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

        /// <summary>
        /// Runs the calls as on a machine whose regional settings write a decimal comma.
        /// </summary>
        protected static void InCommaCulture(Action calls)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                calls();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        protected static string Guid36()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
