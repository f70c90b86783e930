/*
 * Base for key/value settings stores whose values are strings and are persisted through update,
 * plus a static AppPath giving the executable's folder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BelmeLor
{
    public abstract class AppSettings
    {
        private static string appPath = "";
        public static string AppPath
        {
            get
            {
                if(appPath == "")
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    appPath = asm.ManifestModule.FullyQualifiedName;
                    // Cuts the module file name out of its full path, leaving the folder with its
                    // trailing separator; for example, \Program Files\App\App.exe becomes \Program
                    // Files\App\. The result is cached, so later reads skip this step.
                    appPath = appPath.Remove(appPath.ToLower().IndexOf(Assembly.GetExecutingAssembly().ManifestModule.Name.ToLower()),
                        Assembly.GetExecutingAssembly().ManifestModule.Name.Length);
                }
                return appPath;
            }
        }
        
        protected AppSettings()
        { }

        public abstract string getValue(string aKey);

        public abstract void setValue(string aKey, string aValue);

        public abstract void update();
    }
}
