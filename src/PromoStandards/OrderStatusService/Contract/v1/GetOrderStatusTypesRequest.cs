/*
 * Holds the Status item and the request and response contracts for getOrderStatusTypes. The
 * request carries only the version and credentials that IRequest requires. The response carries
 * either a list of id and name pairs or an errorMessage. The two contracts sit in a separate
 * namespace from Status, and the service interface reaches them through global-qualified names.
 */
using System;
using System.Xml.Serialization;
using System.ServiceModel;
using PromoStandards.OrderStatusService.Contract.v1;

namespace PromoStandards.OrderStatusService.Contract.v1
{

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public class Status
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int id { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string name { get; set; }
    }
}
namespace CustomerOrderStatusService.Contract.v1
{

    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = true)]
    public class GetOrderStatusTypesRequest : IRequest
    {
        /// <summary>
        /// Must equal "1.0.0" exactly, or the 115 message is returned.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        public string wsVersion { get; set; }

        /// <summary>
        /// Only presence is checked; a missing id gives 110 or 105, depending on the password.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=1)]
        public string id { get; set; }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=2)]
        public string password { get; set; }
    }
}
namespace CustomerOrderStatusService.Contract.v1
{

    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = true)]
    public class GetOrderStatusTypesResponse : IResponse
    {

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Status", IsNullable = false)]
        public Status[] StatusArray { get; set; }

        /// <summary>
        /// Set instead of StatusArray; a response carries one or the other.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order = 1)]
        public string errorMessage { get; set; }
    }
}
