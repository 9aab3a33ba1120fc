using UnityEngine;
using System.IO;
using Briletia.Extensions;

namespace Briletia.Helpers {

    /// <summary>
    /// Centralized place to get your application folders.<para/>
    /// The first three parameters act as your project hierarchy (or company hierarchy-- everything up the 'applicationfolder')<para/>
    /// NOTE: You should only specify these three parameters ONCE, and in the place you decide to create your project folders.<para/>
    /// ---------------------<para/>
    /// Usage example ->>>    [SOMEWHERE ELSE] PathHelper.GetApplicationFolder("FolderA", "FolderB", "FolderC")    [/SOMEWHERE ELSE]
    /// </summary>
    public static class PathHelper {



        /// <summary>
        /// Pass the whole path, from the folder next to Assets and ProjectSettings --up-- to the last folder.<para/>
        /// Alternatively, pass a single string which will be appended to the default application path.
        /// </summary>
        /// <param name="folderStructure"></param>
        /// <returns>Valid path to the last folder you passed</returns>
        public static string GetApplicationFolder(params string[] folderStructure) {
            // Starts from Application.dataPath plus a separator, so each folder name can be
            // appended directly.
            string currentPath = APPLICATION_PATH;
            for (int i = 0; i < folderStructure.Length; i++) {
                string currentFolder = folderStructure[i];
                // Null or empty entries are logged and skipped instead of producing a doubled
                // separator.
                if (string.IsNullOrEmpty(currentFolder)) {
                    BriletiaLogger.LogFormat(typeof(PathHelper), "Skipping empty folder string at path {0}", currentPath);
                    continue;
                }
                // The result always ends with a separator. For example ("A", "B") gives
                // "<dataPath>/A/B/" using the platform separator.
                currentPath += $"{currentFolder}{Path.DirectorySeparatorChar}";

                // Every level is created on disk as a side effect, not only the last one.
                if (!Directory.Exists(currentPath)) {
                    Directory.CreateDirectory(currentPath);
                }
            }

            return currentPath;
        }


        /// <summary>
        /// Joins all parts with Path.DirectorySeparatorChar
        /// </summary>
        /// <param name="parts"></param>
        /// <returns></returns>
        public static string ConcatPath(params string[] parts) {
            // No space is inserted, so ("A", "B") gives "A/B" with the platform separator. A null
            // or empty array gives "".
            return parts.ToConcattedString(concatChar: Path.DirectorySeparatorChar, insertSpace: false);
        }


        /// <summary>
        /// Returns the full path to your "Resources" folder, which can be used in
        /// <c>Resources.Load();</c>
        /// <para>This removes the need to hard-code long path chains relative to the project itself</para>
        /// </summary>
        /// <param name="folderStructure"></param>
        /// <returns></returns>
        public static string GetResourcesFolder(params string[] folderStructure) {
            // Resources goes first, so the folders are created under dataPath/Resources before the
            // path is cut down to a load path.
            string[] updatedPath = folderStructure.Insert(0, ResourcesFolderName);
            string appPath = GetApplicationFolder(updatedPath);
            return ToResourcePath(appPath);
        }


        /// <summary>
        /// Gets the string path to a specific resource, so that <c>Resources.Load()</c> works.<para/>
        /// NOTE: this method expects the path to be <b>valid and existing</b>, usually on a SO or AssetReferenced path.<para/>
        /// If you need to build a Resource path based on folder structure, use <see cref="GetResourcesFolder"/>.
        /// https://docs.unity3d.com/ScriptReference/Resources.Load.html
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ToResourcePath(string path) {
            if (path == null) {
                Debug.LogError("Can't get Resource Path from NULL!");
                return null;
            }
            // Separators are unified first so the later trims only have to handle the platform
            // separator.
            path = UnifySeparators(path);
            // Keeps only the text after the last "Resources". For example
            // ".../Assets/Resources/Sprites/Hero.png" becomes "/Sprites/Hero.png" here and
            // "Sprites/Hero" at the end.
            int lastIndex = path.LastIndexOf(ResourcesFolderName);

            if (lastIndex >= 0) {
                path = path.Substring(lastIndex + ResourcesFolderName.Length);
            }

            if (Path.HasExtension(path)) {
                path = path.Replace(Path.GetExtension(path), "");
            }

            // Leading separators and trailing dots are removed. A trailing separator stays.
            path = path.TrimStart(Path.DirectorySeparatorChar).TrimEnd('.');

            return path;
        }


        /// <summary>
        /// Unify '/' and '\' characters, so the device char '\' is the effective one
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string UnifySeparators(string path) {
            return path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
        }

        private const string ResourcesFolderName = "Resources";
        private static readonly string APPLICATION_PATH;
        static PathHelper() {
            // Computed once, on first use of the class, with a trailing separator.
            APPLICATION_PATH = $"{UnifySeparators(Application.dataPath)}{Path.DirectorySeparatorChar}";
        }
    }
}
