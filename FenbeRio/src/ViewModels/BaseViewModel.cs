using Qualeria.MobileBackend.DAL;

namespace FenbeRio
{
    /// <summary>
    /// Base of the page view models: busy flag and change notification from MvvmHelpers, plus the
    /// app's store. It sits in the FenbeRio namespace so it wins over MvvmHelpers.BaseViewModel
    /// in the view models that import MvvmHelpers.
    /// </summary>
    public class BaseViewModel : MvvmHelpers.BaseViewModel
    {
        protected static IRepositoryService RepositoryService => Qualeria.MobileBackend.AutoFac.Resolve<IRepositoryService>();
    }
}
