/*
 * Serves localized strings from one embedded resource set: each property or method of SR passes a
 * fixed key to Keys_SR, which looks it up through a shared ResourceManager in the culture held in
 * Keys_SR. Setting SR.Culture writes through to that same static field, so it changes every later
 * lookup. Methods that take arguments pack them into an array in parameter order and run the
 * looked-up text through string.Format.
 */
namespace SRGenerator.Sample.MultiResX {
    internal class SR {
        internal static System.Globalization.CultureInfo Culture {
            get {
                return SR.Keys_SR.Culture;
            }
            set {
                SR.Keys_SR.Culture = value;
            }
        }

        internal static string Simple {
            get {
                return SR.Keys_SR.GetString("Simple");
            }
        }

        internal static string UnnamedArgs {
            get {
                return SR.Keys_SR.GetString("UnnamedArgs");
            }
        }

        /// <summary>
        /// Arguments fill placeholders by position, so a becomes {0}, b {1} and c {2}.
        /// </summary>
        internal static string MultiLineExample(object a, object b, object c) {
            string s = "MultiLineExample";
            object[] args = new object[3];
            args[0] = a;
            args[1] = b;
            args[2] = c;
            return SR.Keys_SR.GetString(s, args);
        }

        internal static string NamedArgs(object first, object second) {
            string s = "NamedArgs";
            object[] args = new object[2];
            args[0] = first;
            args[1] = second;
            return SR.Keys_SR.GetString(s, args);
        }

        public SR() {
        }

        internal class Keys_SR {
            internal const string MultiLineExample = "MultiLineExample";
            internal const string NamedArgs = "NamedArgs";
            internal const string Simple = "Simple";
            internal const string UnnamedArgs = "UnnamedArgs";

            internal static System.Globalization.CultureInfo Culture {
                get {
                    return _culture;
                }
                set {
                    _culture = value;
                }
            }

            internal static string GetString(string key) {
                // While _culture is null, its starting value, ResourceManager falls back to the
                // current UI culture.
                return resourceManager.GetString(key, _culture);
            }

            internal static string GetString(string key, object[] args) {
                string fmt = resourceManager.GetString(key, _culture);
                // A key missing from the resources yields a null format, which makes string.Format
                // throw instead of returning null.
                fmt = string.Format(fmt, args);
                return fmt;
            }

            public Keys_SR() {
            }
            internal static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("SRGenerator.Sample.MultiResX.SR.srt", typeof(SR).Assembly);
            private static System.Globalization.CultureInfo _culture = null;
        }
    }
}
