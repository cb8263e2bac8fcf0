/*
 * Keeps one instance per exact service type; Install then writes each bound instance into public
 * fields marked Inject, so every binding must come before installing.
 */
namespace Unity.IL2CPP.IoC
{
    public class InjectAttribute : Attribute;

    public class Container : IDisposable
    {
        readonly Dictionary<Type, object> _services = new();

        public void Bind<T>(T service) => _services[typeof(T)] = service;

        public void Install(Assembly assembly)
        {
            // A field whose declared type was never bound makes the dictionary lookup throw
            // KeyNotFoundException.
            foreach (var field in assembly.GetTypes().SelectMany(t => t.GetFields()).Where(f => f.IsDefined(typeof(InjectAttribute))))
                field.SetValue(null, _services[field.FieldType]);
        }

        public void Dispose() => _services.Clear();
    }
}
