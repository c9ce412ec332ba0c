using Resto.Front.Api;

namespace NinjectKernel.Modules.Models
{
    /// <summary>
    /// The host log outside the host. The plug-in writes its own log through LogManager, so nothing
    /// is written here.
    /// </summary>
    internal class NonContextLog : ILog
    {
    }
}
