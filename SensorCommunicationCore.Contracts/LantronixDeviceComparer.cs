using System.Collections.Generic;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Custom comparer for the LantronixEthernetDevice class
    /// </summary>
    public class LantronixDeviceComparer : IEqualityComparer<LantronixEthernetDevice>
    {
        // Devices are equal if their addresses are equal.

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(LantronixEthernetDevice x, LantronixEthernetDevice y)
        {
            //Check whether the devices' addresses are equal.
            return x.Address.Equals(y.Address);
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.

        /// <summary>
        /// Default GetHashCode. Used to compare objects of this class
        /// </summary>
        /// <param name="obj">Object to return the hash code for </param>
        /// <returns>Hash Code</returns>
        public int GetHashCode(LantronixEthernetDevice obj)
        {
            //Calculate the hash code for the device address.
            return obj.Address.GetHashCode();
        }

    }
}
