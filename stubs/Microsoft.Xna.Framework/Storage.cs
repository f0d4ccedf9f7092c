// Stand-in for XNA Game Studio 3.x, storage: the title's folder is the folder the program runs from.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        public static string TitleLocation { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        /// <summary>The path of a file the game names under its folder; throws when it is not there.</summary>
        internal static string Find(string name)
        {
            string path = Path.Combine(TitleLocation, name.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(path)) { throw new FileNotFoundException("No such file: " + name, path); }
            return path;
        }
    }
}
