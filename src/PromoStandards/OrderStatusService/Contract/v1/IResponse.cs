/*
 * Gives both responses one errorMessage slot, left null on success.
 */
namespace PromoStandards.OrderStatusService.Contract.v1
{
    public interface IResponse
    {
        string errorMessage { get; set; }
    }
}
