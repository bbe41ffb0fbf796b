/*
 * Declares an empty interface, which the host container registers as a service.
 */
namespace Common.Configurator
{
    public interface IConfiguratorManager
    {
    }
}
