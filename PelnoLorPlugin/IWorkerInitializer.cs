/*
 * Internal contract that exposes only Dispose, for tearing down worker setup.
 */
namespace PelnoLorPlugin
{
    internal interface IWorkerInitializer
    {
        void Dispose();
    }
}
