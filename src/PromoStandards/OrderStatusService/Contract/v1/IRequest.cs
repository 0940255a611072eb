/*
 * Members both request types share: version plus credentials checked first.
 */
namespace PromoStandards.OrderStatusService.Contract.v1
{
    public interface IRequest
    {
        string wsVersion { get; set; }
        string id { get; set; }
        string password { get; set; }
    }
}
