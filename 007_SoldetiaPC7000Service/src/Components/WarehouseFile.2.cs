/*
 * Adds a plan number and a stack to WarehouseBase's content. The parameterless form passes empty
 * content and sets both numbers to 1.
 */
using Soldetia.PC7000.Service.Interface;
using FileHelpers;

namespace Soldetia.PC7000.Service.Components
{
    public class WarehouseFile : WarehouseBase
    {
        public int              PlanNumber;
        public int              Stack;

        public WarehouseFile() : base("")
        {
            PlanNumber = 1;
            Stack = 1;
        }
        public WarehouseFile(string content, int planNumber, int stack): base(content)
        {
            PlanNumber = planNumber;
            Stack = stack;
        }
    }
}
