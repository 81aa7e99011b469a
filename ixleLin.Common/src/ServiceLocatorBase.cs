using System;
using System.Collections.Generic;

namespace ixleLin.Common
{
	/// <summary>
	/// A registry of services keyed by their type. ServiceLocator hands out the one shared instance.
	/// </summary>
	public class ServiceLocatorBase
	{
		protected static ServiceLocatorBase _instance;

		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		/// <summary>
		/// Registering a second service of the same type replaces the first.
		/// </summary>
		public void Register<T>(T service)
		{
			services[typeof(T)] = service;
		}

		/// <summary>
		/// Returns default when no service of that type is registered.
		/// </summary>
		public T Get<T>()
		{
			return services.TryGetValue(typeof(T), out var service) ? (T)service : default;
		}
	}
}
