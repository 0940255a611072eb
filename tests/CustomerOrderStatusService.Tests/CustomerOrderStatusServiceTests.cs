/*
 * Runs the order status service end to end over WCF: the constructor opens a ServiceHost and a
 * BasicHttpBinding channel to its first base address, and Dispose tears both down, so with xUnit
 * building a new instance per test each test gets its own host. Two helpers wrap
 * getOrderStatusDetails and getOrderStatusTypes, defaulting wsVersion to 1.0.0. The tests pin
 * fixed customers and references such as C1001 and PO-1001, the exact status list and its order,
 * and the exact error text for each failure.
 */
using System;
using System.Linq;
using System.ServiceModel;
using CustomerOrderStatusService.Contract.v1;
using PromoStandards.OrderStatusService.Contract.v1;
using Xunit;

namespace CustomerOrderStatusService.Tests
{
    // Each test hosts the service as Program does, from App.config, and calls it as a client would.
    public class CustomerOrderStatusServiceTests : IDisposable
    {
        readonly ServiceHost host = new ServiceHost(typeof(CustomerOrderStatusService));
        readonly OrderStatusService client;

        public CustomerOrderStatusServiceTests()
        {
            host.Open();
            // A default BasicHttpBinding reaches the service only if the endpoint at the first
            // base address uses a compatible binding; this one channel serves every call in the
            // test.
            client = new ChannelFactory<OrderStatusService>(new BasicHttpBinding(), new EndpointAddress(host.BaseAddresses[0])).CreateChannel();
        }

        public void Dispose()
        {
            ((IClientChannel)client).Abort();
            host.Close();
        }

        /// <summary>
        /// Tests pass queryType 1 with a purchase order number and 2 with a CO number.
        /// </summary>
        GetOrderStatusDetailsResponse Details(string id, string password, int queryType, string reference, string wsVersion = "1.0.0") =>
            client.getOrderStatusDetails(new GetOrderStatusDetailsRequest { wsVersion = wsVersion, id = id, password = password, queryType = queryType, referenceNumber = reference });

        GetOrderStatusTypesResponse Types(string id, string password, string wsVersion = "1.0.0") =>
            client.getOrderStatusTypes(new GetOrderStatusTypesRequest { wsVersion = wsVersion, id = id, password = password });

        [Fact]
        public void GetOrderStatusDetails_AnswersThePurchaseOrder()
        {
            var response = Details("C1001", "secret1", 1, "PO-1001");

            Assert.Null(response.errorMessage);
            var order = Assert.Single(response.OrderStatusArray);
            Assert.Equal("PO-1001", order.purchaseOrderNumber);
            var detail = Assert.Single(order.OrderStatusDetailArray);
            Assert.Equal("CO5001", detail.factoryOrderNumber);
            Assert.Equal(60, detail.statusID);
            Assert.Equal("In Production", detail.statusName);
            // DateTime equality compares ticks and ignores Kind, so converting the received value
            // to UTC first makes each expected value a UTC midnight instant.
            Assert.Equal(new DateTime(2024, 3, 15), detail.expectedShipDate.Value.ToUniversalTime());
            Assert.Equal(new DateTime(2024, 3, 20), detail.expectedDeliveryDate.Value.ToUniversalTime());
            Assert.Equal("Imprint proof approved", detail.additionalExplanation);
            Assert.Equal("Order Desk", Assert.Single(detail.ResponseToArray).name);
        }

        [Fact]
        public void GetOrderStatusTypes_ListsTheStatuses()
        {
            var response = Types("C1001", "secret1");

            Assert.Null(response.errorMessage);
            // Ids are compared in sequence, so a change in the order of StatusArray fails even
            // with the same eight statuses.
            Assert.Equal(new[] { 10, 11, 20, 41, 43, 60, 80, 99 }, response.StatusArray.Select(s => s.id));
            Assert.Equal("Order Received", response.StatusArray[0].name);
            Assert.Equal("Canceled", response.StatusArray.Single(s => s.id == 99).name);
        }

        [Fact]
        public void GetOrderStatusTypes_ListsTheStatusesAfterADetailsCall()
        {
            // The details call runs first on the same host, and the types call must still return
            // all eight statuses.
            Details("C1001", "secret1", 1, "PO-1001");

            var response = Types("C1001", "secret1");

            Assert.Null(response.errorMessage);
            Assert.Equal(8, response.StatusArray.Length);
        }

        /// <summary>
        /// Only both credentials missing gives 110; a single missing one gives 105, as a wrong
        /// password does. An unknown reference gives a message with no numeric code.
        /// </summary>
        [Theory]
        [InlineData(null, null, "1.0.0", "PO-1001", "110: Authentication Credentials Required")]
        [InlineData(null, "secret1", "1.0.0", "PO-1001", "105: Authentication Credentials Failed")]
        [InlineData("C1001", null, "1.0.0", "PO-1001", "105: Authentication Credentials Failed")]
        [InlineData("C1001", "wrong", "1.0.0", "PO-1001", "105: Authentication Credentials Failed")]
        [InlineData("C9999", "secret1", "1.0.0", "PO-1001", "100: ID (customerID) not found")]
        [InlineData("C1001", "secret1", "2.0.0", "PO-1001", "115: wsVersion not found")]
        [InlineData("C1001", "secret1", "1.0.0", "PO-2001", "PO NOT FOUND")]
        public void GetOrderStatusDetails_ReportsEachFailure(string id, string password, string wsVersion, string reference, string message)
        {
            var response = Details(id, password, 1, reference, wsVersion);

            Assert.Equal(message, response.errorMessage);
            Assert.Null(response.OrderStatusArray);
        }

        [Theory]
        [InlineData(null, null, "1.0.0", "110: Authentication Credentials Required")]
        [InlineData(null, "secret1", "1.0.0", "105: Authentication Credentials Failed")]
        [InlineData("C1001", null, "1.0.0", "105: Authentication Credentials Failed")]
        [InlineData("C1001", "secret1", "2.0.0", "115: wsVersion not found")]
        public void GetOrderStatusTypes_ReportsEachFailure(string id, string password, string wsVersion, string message)
        {
            var response = Types(id, password, wsVersion);

            Assert.Equal(message, response.errorMessage);
            Assert.Null(response.StatusArray);
        }

        [Fact]
        public void GetOrderStatusDetails_NamesEachStatusOfAPurchaseOrder()
        {
            // PO-1003 yields two details, in that order, inside a single order; the second call
            // looks up by CO number.
            var details = Assert.Single(Details("C1001", "secret1", 1, "PO-1003").OrderStatusArray).OrderStatusDetailArray;
            var unmapped = Assert.Single(Details("C2002", "secret2", 2, "CO6002").OrderStatusArray).OrderStatusDetailArray;

            Assert.Equal(new[] { "CO5003", "CO5004" }, details.Select(d => d.factoryOrderNumber));
            Assert.Equal(new[] { "Order Entry Hold", "Partial Shipment" }, details.Select(d => d.statusName));
            // Status 50 is not among the eight ids that getOrderStatusTypes lists, so the detail
            // keeps statusID 50 but has no name.
            Assert.Equal(50, unmapped[0].statusID);
            Assert.Null(unmapped[0].statusName);
        }

        [Fact]
        public void GetOrderStatusDetails_LeavesOutAnEmptyExplanation()
        {
            var detail = Assert.Single(Assert.Single(Details("C1001", "secret1", 1, "PO-1002").OrderStatusArray).OrderStatusDetailArray);

            Assert.Equal("Canceled", detail.statusName);
            // No explanation is expected at all, null rather than an empty string.
            Assert.Null(detail.additionalExplanation);
        }
    }
}
