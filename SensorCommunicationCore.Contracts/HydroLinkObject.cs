/*
 * Describes one communication channel to a sensor as a data contract: its interface type, address,
 * open flag and last error. Assigning EthernetDeviceConfig stores the settings and immediately
 * pushes a new IPv4 address and port, over TCP port 30718, to the Ethernet adapter at the host in
 * ChannelAddress. The setter discards the result, so failures surface only through ErrorText or an
 * exception.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;

namespace SensorCommunicationCore.Contracts
{
	[DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
	public class HydroLinkObject
	{
		[DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
		public enum IfaceType
		{
			[EnumMember]
			SerialPort,
			[EnumMember]
			USBPort,
			[EnumMember]
			Socket,
			[EnumMember]
			NoInterface
		}

		// The field is the data member, so deserializing does not reconfigure the adapter.
		[DataMember(Name = "EthernetDeviceConfig")]
		private LantronixEthernetDevice ethernetdeviceconfig;

		[DataMember]
		public IfaceType ChannelType
		{
			get;
			set;
		}

		[DataMember]
		public string ChannelAddress
		{
			get;
			set;
		}

		[DataMember]
		public bool ChannelOpen
		{
			get;
			set;
		}

		public LantronixEthernetDevice EthernetDeviceConfig
		{
			get
			{
				return ethernetdeviceconfig;
			}
			// ChannelAddress must already hold "ip:port". Without a ':', Substring(0, -1) throws.
			set
			{
				// The field is set before the adapter is contacted, so it keeps the new settings
				// even if configuration fails.
				ethernetdeviceconfig = value;
				ConfigureEthernetDevice(value);
			}
		}

		[DataMember]
		public string ErrorText
		{
			get;
			set;
		}

		/// <summary>
		/// Reads the adapter's configuration block, patches it and writes the same number of bytes
		/// back. It returns false with ErrorText set when there is no reply or the reply's byte 3
		/// is not 249. It returns false with ErrorText unchanged when the address cannot be parsed.
		/// Connection errors propagate.
		/// </summary>
		private bool ConfigureEthernetDevice(LantronixEthernetDevice NewSettings)
		{
			byte[] configQuery = new byte[18];
			byte[] currentConfig = new byte[256];
			byte[] newConfig = new byte[256];
			byte[] newAddress = new byte[4];
			int byteIndex = 0;
			for (; byteIndex < 18; byteIndex++)
			{
				configQuery[byteIndex] = 0;
			}
			configQuery[3] = 248;
			int colonIndex = ChannelAddress.IndexOf(":");
			string adapterAddress = ChannelAddress.Substring(0, colonIndex);
			using TcpClient tcpClient = new TcpClient();
			try
			{
				tcpClient.Connect(System.Net.IPAddress.Parse(adapterAddress), 30718);
				NetworkStream stream = tcpClient.GetStream();
				stream.Write(configQuery, 0, configQuery.Length);
				int pollCount = 0;
				while (tcpClient.Client.Available < 1 && pollCount++ < 500)
				{
					System.Threading.Thread.Sleep(1);
				}
				if (tcpClient.Client.Available > 0)
				{
					// available becomes the count actually read, at most 256, and it bounds both
					// the patch loop and the write.
					int available = Math.Min(tcpClient.Client.Available, currentConfig.Length);
					available = stream.Read(currentConfig, 0, available);
					if (currentConfig[3] == 249)
					{
						try
						{
							// DHCP is requested by sending 0.0.0.0. Otherwise, fewer than three
							// dots or an octet over 255 throws, and the method returns false.
							if (NewSettings.DHCP)
							{
								newAddress[0] = 0;
								newAddress[1] = 0;
								newAddress[2] = 0;
								newAddress[3] = 0;
							}
							else
							{
								int dotIndex = NewSettings.Address.IndexOf(".");
								newAddress[0] = Convert.ToByte(NewSettings.Address.Substring(0, dotIndex));
								int nextDotIndex = NewSettings.Address.IndexOf(".", dotIndex + 1);
								newAddress[1] = Convert.ToByte(NewSettings.Address.Substring(dotIndex + 1, nextDotIndex - dotIndex - 1));
								dotIndex = nextDotIndex;
								nextDotIndex = NewSettings.Address.IndexOf(".", dotIndex + 1);
								newAddress[2] = Convert.ToByte(NewSettings.Address.Substring(dotIndex + 1, nextDotIndex - dotIndex - 1));
								newAddress[3] = Convert.ToByte(NewSettings.Address.Substring(nextDotIndex + 1, NewSettings.Address.Length - nextDotIndex - 1));
							}
						}
						catch
						{
							return false;
						}
						// Copies the reply, overriding byte 3, bytes 4 to 7 with the address, and
						// bytes 24 and 25 with the port, low byte first. For example, 10001 gives
						// 17 and 39. Overrides past the end of a short reply are skipped.
						int i = 0;
						while (i < available)
						{
							switch (i)
							{
								case 3:
									newConfig[3] = 253;
									break;
								case 4:
									newConfig[4] = newAddress[0];
									break;
								case 5:
									newConfig[5] = newAddress[1];
									break;
								case 6:
									newConfig[6] = newAddress[2];
									break;
								case 7:
									newConfig[7] = newAddress[3];
									break;
								case 24:
									newConfig[24] = Convert.ToByte(NewSettings.Port % 256);
									break;
								case 25:
									newConfig[25] = Convert.ToByte(NewSettings.Port / 256);
									break;
								default:
									newConfig[i] = currentConfig[i];
									break;
							}

							i++;
						}
						stream.Write(newConfig, 0, available);
					}
					else
					{
						ErrorText = "Incorrect response from Ethernet Adapter";
						if (tcpClient.Client.Connected)
							tcpClient.Client.Close();
						return false;
					}
				}
				else
				{
					ErrorText = "No response from Ethernet Adapter";
					if (tcpClient.Client.Connected)
						tcpClient.Client.Close();
					return false;
				}
				return true;
			}
			catch
			{
				throw;
			}
		}

		public HydroLinkObject()
		{
		}
	}
}
