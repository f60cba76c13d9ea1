/*
 * Gives typed access to the message strings stored in this assembly's resources named
 * "NAom.SR.txt". Each message method packs its arguments into an object array and passes it, with
 * its key, to Keys_SR.GetString, which looks up the format string for the shared culture and fills
 * it with string.Format. SR.Culture and Keys_SR.Culture read and write the same static field.
 */
namespace NAom {
    
    
    internal class SR {
        
        internal static System.Globalization.CultureInfo Culture {
            get {
                return SR.Keys_SR.Culture;
            }
            set {
                SR.Keys_SR.Culture = value;
            }
        }
        
        /// <summary>
        /// args[0] becomes format item 0 and args[1] format item 1 of the resource string.
        /// </summary>
        internal static string BaseTypeNotDerived(object baseType, object requiredType) {
            string s = "BaseTypeNotDerived";
            object[] args = new object[2];
            args[0] = baseType;
            args[1] = requiredType;
            return SR.Keys_SR.GetString(s, args);
        }
        
        internal static string InterfaceTypeExpected(object type) {
            string s = "InterfaceTypeExpected";
            object[] args = new object[1];
            args[0] = type;
            return SR.Keys_SR.GetString(s, args);
        }
        
        internal static string InvalidTargetType(object type) {
            string s = "InvalidTargetType";
            object[] args = new object[1];
            args[0] = type;
            return SR.Keys_SR.GetString(s, args);
        }
        
        internal static string ItemNotAnInterface(object type) {
            string s = "ItemNotAnInterface";
            object[] args = new object[1];
            args[0] = type;
            return SR.Keys_SR.GetString(s, args);
        }
        
        internal static string MismatchedPropertyTypeDataType(object name, object dataType, object valueType) {
            string s = "MismatchedPropertyTypeDataType";
            object[] args = new object[3];
            args[0] = name;
            args[1] = dataType;
            args[2] = valueType;
            return SR.Keys_SR.GetString(s, args);
        }
        
        public SR() {
        }
        
        internal class Keys_SR {
            
            /// <summary>
            /// Each constant's value equals its resource name, so a key can be named without a
            /// string literal.
            /// </summary>
            internal const string BaseTypeNotDerived = "BaseTypeNotDerived";
            
            internal const string InterfaceTypeExpected = "InterfaceTypeExpected";
            
            internal const string InvalidTargetType = "InvalidTargetType";
            
            internal const string ItemNotAnInterface = "ItemNotAnInterface";
            
            internal const string MismatchedPropertyTypeDataType = "MismatchedPropertyTypeDataType";
            
            internal static System.Globalization.CultureInfo Culture {
                get {
                    return _culture;
                }
                set {
                    _culture = value;
                }
            }
            
            internal static string GetString(string key) {
                // ResourceManager.GetString returns null when the key is found neither in this
                // culture nor in its fallbacks.
                return resourceManager.GetString(key, _culture);
            }
            
            internal static string GetString(string key, object[] args) {
                string fmt = resourceManager.GetString(key, _culture);
                // string.Format throws ArgumentNullException when the lookup returned null, and
                // FormatException when the format string names an index beyond args.
                fmt = string.Format(fmt, args);
                return fmt;
            }
            
            public Keys_SR() {
            }
            
            internal static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("NAom.SR.txt", typeof(SR).Assembly);
            
            /// <summary>
            /// While this is null, the resource manager looks strings up in the current thread's UI
            /// culture.
            /// </summary>
            private static System.Globalization.CultureInfo _culture = null;
        }
    }
}
