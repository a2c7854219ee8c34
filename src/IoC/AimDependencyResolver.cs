namespace Melmedex.Study.IoC
{
    /// <summary>
    /// Holds the program's one dependency container.
    /// </summary>
    public static class AimDependencyResolver
    {
        public static UnityContainer Resolver { get; } = new UnityContainer();
    }
}
