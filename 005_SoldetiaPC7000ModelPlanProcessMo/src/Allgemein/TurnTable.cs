/*
 * Holds turn-table settings: three flags for when to turn and a plate length and width, as plain
 * auto-properties. The default constructor sets all of them to false or 0. The copying constructor
 * reads each of the five from another ITurnTable.
 */
using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel.Allgemein
{
    public class TurnTable : ITurnTable
    {
        public bool TurnAtBeginning { get; set; }
        public bool TurnBackAtEnd { get; set; }
        public bool TurnAtEnd { get; set; }
        public double PlateLengthForTurnTable { get; set; }
        public double PlateWidthForTurnTable { get; set; }

        public TurnTable()
        {
            TurnAtBeginning = false;
            TurnBackAtEnd = false;
            TurnAtEnd = false;
            PlateLengthForTurnTable = 0;
            PlateWidthForTurnTable = 0;
        }

        /// <summary>
        /// The argument is read without a null check, so passing null throws a
        /// NullReferenceException.
        /// </summary>
        public TurnTable(ITurnTable table)
        {
            TurnAtBeginning = table.TurnAtBeginning;
            TurnBackAtEnd = table.TurnBackAtEnd;
            TurnAtEnd = table.TurnAtEnd;
            PlateLengthForTurnTable = table.PlateLengthForTurnTable;
            PlateWidthForTurnTable = table.PlateWidthForTurnTable;
        }
    }
}
