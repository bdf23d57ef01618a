/*
 * Reads the device region through RetrieveDeviceLocation and checks whether it appears among the
 * repository's European Union member codes. The Contains check compares the region string as it is
 * given, so the result depends on both sides using the same code format.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class IsEuropeanUnionMember
    {
        private readonly RetrieveDeviceLocation retrieveDeviceLocation;
        private readonly CountryCodesRepository countriesRepository;

        protected IsEuropeanUnionMember()
        {
            
        }

        public IsEuropeanUnionMember(RetrieveDeviceLocation retrieveDeviceLocation, CountryCodesRepository countriesRepository)
        {
            this.retrieveDeviceLocation = retrieveDeviceLocation;
            this.countriesRepository = countriesRepository;
        }

        public virtual bool Execute()
        {
            var userLocation = retrieveDeviceLocation.Execute();
            return countriesRepository.GetEuropeanUnionMembers().Contains (userLocation);
        }
    }
}
