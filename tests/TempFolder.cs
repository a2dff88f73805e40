using System;
using System.IO;

namespace OA.Common.Tests
{
    /// <summary>
    /// A temporary folder for one test, removed with it.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        protected readonly string Dir = Directory.CreateTempSubdirectory("oa-common-").FullName;

        protected string PathOf(string name)
        {
            return Path.Combine(Dir, name);
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }
}
