/*
 * Carries a C# value through APIs that accept only Java objects.
 */
using Java.Lang;

namespace Qualeria.DroidCommon.Utils
{
    public class JavaObjectWrapper<T> : Object
    {
        public T CSharpObject { get; set; }
    }
}
