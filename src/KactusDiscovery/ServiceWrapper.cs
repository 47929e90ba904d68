using System.ServiceModel;
namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string servicio)
        {
            // The server binding must also use SecurityMode.None, or the connection fails.
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + servidor + "/" + servicio)).CreateChannel();
        }
    }
}
