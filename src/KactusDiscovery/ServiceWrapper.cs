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
        /// Canal abierto hacia net.tcp://valueA:valueB/
        /// </summary>
        public T Channel { get; private set; }

        /// <param name="valueA">Ip Servidor</param>
        /// <param name="valueB">Puerto</param>
        public ServiceWrapper(string valueA, string valueB)
        {
            // El contrato exige sesión; sin seguridad, ya que Mono no tiene seguridad Windows en net.tcp.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");

            Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
    }
}
