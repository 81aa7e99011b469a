/*
 * Creates a ServiceLocator the first time Instance is read and returns that same one afterwards.
 */
namespace ixleLin.Common
{
	public class ServiceLocator : ServiceLocatorBase
	{
		public static ServiceLocatorBase Instance
		{
			get
			{
				if (_instance == null)
					_instance = new ServiceLocator();
				return _instance;
			}		
		}
	}

}
