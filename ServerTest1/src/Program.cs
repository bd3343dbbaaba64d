/*
 * Hosts Service1 as a WCF service over basic HTTP at a fixed local address, prints a message on
 * successful open or the exception message on failure, then waits for a key.
 */
using System;
using WcfService1;
using System.ServiceModel;

namespace ServerTest1
{
    class Program
    {
        static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(Service1));
            BasicHttpBinding binding = new BasicHttpBinding();
            // Only incoming requests are streamed, while responses stay buffered.
            binding.TransferMode =  TransferMode.StreamedRequest;
            host.AddServiceEndpoint(typeof(IService1), binding, "http://localhost:8733/Service1");
            try
            {
                host.Open();
                Console.WriteLine("服务启动");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // The host serves only while Main is blocked here, and the process ends after a key
            // press.
            Console.ReadKey();
        }
    }
}
