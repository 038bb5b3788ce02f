/*
 * Holds the turntable handling flags and the plate size used for turning; it is reached through
 * IPlan.TurnTableSettings.
 */
namespace Soldetia.PC7000.Model.Interface.PlanProcessModel
{
	public interface ITurnTable
	{
		bool TurnAtBeginning { get; set; }
		bool TurnBackAtEnd { get; set; }
		bool TurnAtEnd { get; set; }
		double PlateLengthForTurnTable { get; set; }
		double PlateWidthForTurnTable { get; set; }
	}
}
