/*
 * Hosts the order status service over WCF, prints its first base address, and keeps it open until
 * Enter is pressed, then closes the host.
 */
using System;
using System.ServiceModel;

namespace CustomerOrderStatusService
{
    class Program
    {
        static void Main()
        {
            ServiceHost host = new ServiceHost(typeof(CustomerOrderStatusService));
            host.Open();
            Console.WriteLine("Listening on " + host.BaseAddresses[0] + "; press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }
    }
}
