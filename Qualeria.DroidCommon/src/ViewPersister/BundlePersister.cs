using Android.OS;
using Newtonsoft.Json;

namespace Qualeria.DroidCommon.ViewPersister
{
    /// <summary>
    /// Keeps each view model as JSON under its type's full name, so one bundle can hold several.
    /// </summary>
    public class BundlePersister : IBundlePersister
    {
        /// <summary>
        /// Null when the bundle holds no value of the type.
        /// </summary>
        public T FromBundle<T>(Bundle bundle)
            where T : class, new()
        {
            var json = bundle.GetString(typeof(T).FullName);
            return json == null ? null : JsonConvert.DeserializeObject<T>(json);
        }

        public void ToBundle<T>(Bundle bundle, T vm)
            where T : class, new()
        {
            bundle.PutString(typeof(T).FullName, JsonConvert.SerializeObject(vm));
        }

        public void ToBundle(Bundle bundle, Bundle oldBundle)
        {
            bundle.PutAll(oldBundle);
        }
    }
}
