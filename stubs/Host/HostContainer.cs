/*
 * The host example's container: the instances the host registers, served to modules as Prism's
 * container and through CommonServiceLocator.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Prism.Ioc;

namespace RealtimeFundHost
{
    public class HostContainer : ServiceLocatorImplBase, IContainerProvider, IContainerRegistry
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void RegisterInstance<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public T Resolve<T>()
        {
            return GetInstance<T>();
        }

        /// <summary>
        /// Ignores the key, so each type has exactly one instance; an unregistered type throws, and
        /// the CommonServiceLocator base reports that as an ActivationException.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key)
        {
            return instances[serviceType];
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            object instance;
            if (instances.TryGetValue(serviceType, out instance)) yield return instance;
        }
    }
}
