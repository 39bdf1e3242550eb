using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Construye el canal WCF de sesión hacia el servidor de aplicaciones por net.tcp.
    /// </summary>
    /// <typeparam name="T">Contrato del servicio</typeparam>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// Canal abierto hacia net.tcp://pStIpServidor:pStPuerto/
        /// </summary>
        public T Channel { get; private set; }

        /// <param name="pStIpServidor">Ip Servidor</param>
        /// <param name="pStPuerto">Puerto</param>
        public ServiceWrapper(string pStIpServidor, string pStPuerto)
        {
            // El contrato exige sesión; sin seguridad, ya que Mono no tiene seguridad Windows en net.tcp.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + pStIpServidor + ":" + pStPuerto + "/");

            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
