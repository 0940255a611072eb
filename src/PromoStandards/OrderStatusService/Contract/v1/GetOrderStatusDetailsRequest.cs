/*
 * Defines the wire shapes for the details operation and the service contract that both operations
 * share. Requests and responses are wrapped message contracts whose body members sit in the
 * PromoStandards 1.0.0 namespace, in the given Order. The operations use XmlSerializerFormat, so
 * the XmlSerializer attributes on OrderStatus, OrderStatusDetail and RespondTo decide their
 * element names and order. A response holds either an OrderStatusArray or an errorMessage, as set
 * by the service. Each OrderStatus nests its details, and each detail nests its contacts.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace PromoStandards.OrderStatusService.Contract.v1
{
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true)]
    public class GetOrderStatusDetailsRequest : IRequest
    {
        /// <summary>
        /// Both operations compare this exactly with "1.0.0", but only after the credential checks.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        public string wsVersion { get; set; }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=1)]
        public string id { get; set; }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=2)]
        public string password { get; set; }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=3)]
        public int queryType { get; set; }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=4)]
        public string referenceNumber { get; set; }

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=5)]
        public DateTime? statusTimeStamp { get; set; }
    }

    /// <summary>
    /// On an error only errorMessage is set and OrderStatusArray stays null; on success the array
    /// has one element and errorMessage stays null.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=true)]
    public class GetOrderStatusDetailsResponse : IResponse
    {

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("OrderStatus", IsNullable=false)]
        public OrderStatus[] OrderStatusArray { get; set; }

        /// <summary>
        /// Holds one of the service's error texts, such as "115: wsVersion not found".
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", Order=1)]
        public string errorMessage { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public class OrderStatus
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string purchaseOrderNumber { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("OrderStatusDetail", IsNullable=false)]
        public OrderStatusDetail[] OrderStatusDetailArray { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public class OrderStatusDetail
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string factoryOrderNumber { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int statusID { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string statusName { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public DateTime? expectedShipDate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public DateTime? expectedDeliveryDate { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("RespondTo", IsNullable=false)]
        public RespondTo[] ResponseToArray { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string additionalExplanation { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool responseRequired { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public DateTime validTimestamp { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=false, Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/")]
    public class RespondTo
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=0)]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=1)]
        public string emailAddress { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=2)]
        public string phoneNumber { get; set; }
    }

    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.promostandards.org/WSDL/OrderStatusService/1.0.0/", ConfigurationName="PromoStandards.OrderStatusService.Contract.v1_0_0.OrderStatusService")]
    public interface OrderStatusService
    {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="getOrderStatusDetails")]
        [System.ServiceModel.XmlSerializerFormat]
        GetOrderStatusDetailsResponse getOrderStatusDetails(GetOrderStatusDetailsRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="getOrderStatusTypes")]
        [System.ServiceModel.XmlSerializerFormat]
        global::CustomerOrderStatusService.Contract.v1.GetOrderStatusTypesResponse getOrderStatusTypes(global::CustomerOrderStatusService.Contract.v1.GetOrderStatusTypesRequest request);
    }
}
