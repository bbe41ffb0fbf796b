// Stand-in for SimpleInjector.Packaging's IPackage, a package that no registry here serves.
namespace SimpleInjector.Packaging
{
    public interface IPackage
    {
        void RegisterServices(Container container);
    }
}
