/*
 * Contract for a service registry keyed by type or by name, with methods to register, look up and
 * remove services, or load them from a config file through an optional string-to-string
 * dllPathSelector. Register with only a service returns a string.
 */
using System;

namespace QUAVADOR.DotNetUtils.Service
{
    public interface IServiceLocator
    {
        T GetService<T>() where T : class;
        object GetService(string serviceName);
        T GetService<T>(string serviceName) where T : class;
        void RemoveService<T>() where T : class;
        void Remove(string serviceName);
        void Remove<T>(string serviceName) where T : class;
        string Register<T>(T service) where T : class;
        void Register(string serviceName, object service);
        void Register<T>(string serviceName, T service) where T : class;
        void LoadServices(string configFile);
        void LoadServices(string configFile, Func<string, string> dllPathSelector);
    }
}
