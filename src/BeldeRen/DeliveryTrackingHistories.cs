/*
 * Declares an internal class whose only member is an empty public constructor.
 */
namespace BeldeRen
{
	internal class DeliveryTrackingHistories
	{
		public DeliveryTrackingHistories()
		{			
		}
	}
}
