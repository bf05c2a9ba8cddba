using System;

namespace cyviRix.FrameworkBO.Util.DependencyResolver
{
    /// <summary>Hands out the registered implementation of a type.</summary>
    public interface ICompositionRoot
    {
        T GetInstance<T>() where T : class;

        object GetInstance(Type type);
    }
}
