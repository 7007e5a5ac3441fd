/*
 * Moves view models into and out of Android Bundles; T must be a class with a parameterless
 * constructor.
 */
using Android.OS;

namespace Qualeria.DroidCommon.ViewPersister
{
    public interface IBundlePersister
    {
        T FromBundle<T>(Bundle bundle)
            where T : class, new();

        void ToBundle<T>(Bundle bundle, T vm)
            where T : class, new();

        void ToBundle(Bundle bundle, Bundle oldBundle);
    }
}
