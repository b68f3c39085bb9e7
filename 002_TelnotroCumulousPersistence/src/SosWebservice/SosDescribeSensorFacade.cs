/*
 * The SosWebservice implementation of DescribeSensorFacade, built by SosWebserviceFactory;
 * DescribeSensor returns null.
 */
using Telnotro.Cumulous.Persistence.Interfaces;

namespace Telnotro.Cumulous.Persistence.SosWebservice
{
    public class SosDescribeSensorFacade : DescribeSensorFacade
    {
        public string DescribeSensor()
        {
            return null;
        }
    }

   
}
