/*
 * Holds an Ethernet adapter's address, port, DHCP flag, gateway and baud rate, either as defaults
 * or split from an "address:port" string that ToString rebuilds.
 */
using System;
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
	[DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
	public class LantronixEthernetDevice : Adapter
	{
		public LantronixEthernetDevice()
		{
			base.Address = "0.0.0.0";
			base.Port = 0L;
			base.DHCP = true;
			base.Gateway = "0.0.0.0";
			base.BaudRate = 2;
		}

		public LantronixEthernetDevice(string Address, bool UseDHCP)
		{
			string[] addressParts = Address.Split(new char[]
			{
				':'
			});
			base.Address = addressParts[0];
			// Text after a second colon is ignored, and a non-numeric port throws FormatException.
			if (addressParts.Length > 1)
			{
				base.Port = Convert.ToInt32(addressParts[1]);
			}
			else
			{
				base.Port = 0L;
			}
			base.DHCP = UseDHCP;
			base.Gateway = "0.0.0.0";
			base.BaudRate = 2;
		}

		public override string ToString()
		{
			// Port 0 means no port, so "host:0" prints as "host".
			if (this.Port > 0L)
			{
				return this.Address + ":" + this.Port.ToString();
			}
			return this.Address;
		}
	}
}
