using System;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;

namespace SensorCommunicationCore.Contracts
{
	/// <summary>
	/// Describes one communication channel. Assigning EthernetDeviceConfig reconfigures the
	/// Ethernet adapter over the network right away.
	/// </summary>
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
		/// Reads the adapter's current setup, then writes it back with only the IP address (bytes 4
		/// to 7) and port (bytes 24 and 25, low byte first) replaced. Example: port 10001 is
		/// written as 17, 39. A port above 65535 throws OverflowException from Convert.ToByte.
		/// </summary>
		private bool ConfigureEthernetDevice(LantronixEthernetDevice NewSettings)
		{
			byte[] array = new byte[18];
			byte[] array2 = new byte[256];
			byte[] array3 = new byte[256];
			byte[] array4 = new byte[4];
			int num = 0;
			for (; num < 18u; num++)
			{
				array[num] = 0;
			}
			array[3] = 248;
			int num2 = ChannelAddress.IndexOf(":");
			string s = ChannelAddress.Substring(0, num2);
			using TcpClient tcpClient = new TcpClient();
			try
			{
				tcpClient.Connect(System.Net.IPAddress.Parse(s), 30718);
				NetworkStream stream = tcpClient.GetStream();
				stream.Write(array, 0, array.Length);
				int num3 = 0;
				// Polls for about 500 ms at most (500 sleeps of 1 ms) for the first reply bytes.
				// Only bytes already available are read, up to 256.
				while (tcpClient.Client.Available < 1 && num3++ < 500)
				{
					System.Threading.Thread.Sleep(1);
				}
				if (tcpClient.Client.Available > 0)
				{
					int available = Math.Min(tcpClient.Client.Available, array2.Length);
					available = stream.Read(array2, 0, available);
					if (array2[3] == 249)
					{
						try
						{
							// With DHCP the address is sent as 0.0.0.0.
							if (NewSettings.DHCP)
							{
								array4[0] = 0;
								array4[1] = 0;
								array4[2] = 0;
								array4[3] = 0;
							}
							else
							{
								// Expects exactly four dotted decimal parts, each 0 to 255.
								// Anything else returns false without setting ErrorText.
								int num4 = NewSettings.Address.IndexOf(".");
								array4[0] = Convert.ToByte(NewSettings.Address.Substring(0, num4));
								int num5 = NewSettings.Address.IndexOf(".", num4 + 1);
								array4[1] = Convert.ToByte(NewSettings.Address.Substring(num4 + 1, num5 - num4 - 1));
								num4 = num5;
								num5 = NewSettings.Address.IndexOf(".", num4 + 1);
								array4[2] = Convert.ToByte(NewSettings.Address.Substring(num4 + 1, num5 - num4 - 1));
								array4[3] = Convert.ToByte(NewSettings.Address.Substring(num5 + 1, NewSettings.Address.Length - num5 - 1));
							}
						}
						catch
						{
							return false;
						}
						int i = 0;
						while (i < available)
						{
							switch (i)
							{
								case 3:
									array3[3] = 253;
									break;
								case 4:
									array3[4] = array4[0];
									break;
								case 5:
									array3[5] = array4[1];
									break;
								case 6:
									array3[6] = array4[2];
									break;
								case 7:
									array3[7] = array4[3];
									break;
								case 24:
									array3[24] = Convert.ToByte(NewSettings.Port % 256);
									break;
								case 25:
									array3[25] = Convert.ToByte(NewSettings.Port / 256);
									break;
								default:
									array3[i] = array2[i];
									break;
							}

							i++;
						}
						// Only as many bytes as were received are sent back, so a short reply
						// gives a short write.
						stream.Write(array3, 0, available);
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
