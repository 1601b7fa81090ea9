using System;
using System.IO;

namespace TalraTix {
    public static class Type_ext {
        public static string ReadResource(this Type t, string name) {
            var assembly = t.Assembly;
            // Names without the type's namespace prefix get it added.
            var resourceName = name.StartsWith(t.Namespace) ? name : t.Namespace + "." + name;
            try {
                using (var stream = assembly.GetManifestResourceStream(resourceName))
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            } catch (Exception ex) {
                AM.Ex(ex, "Type_ext.ReadResource " + resourceName);
            }
            // null means the resource was not found or could not be read.
            return null;
        }

        /// <summary>Compares and assigns with val newVal. If they are equal, newVal remains unassigned </summary>
        /// <param name="newVal">new value</param>
        /// <param name="val">will be assigned from newVal if different </param>
        /// <returns>false if newVal and val are equal</returns>
        public static bool SetIfDifferent<T>(this T newVal, ref T val) where T : IEquatable<T> {
            // A null newVal is never assigned, so a value can't be cleared through this method.
            if (newVal == null || val?.Equals(newVal) == true) return false;
            val = newVal;
            return true;
        }

    }

}
