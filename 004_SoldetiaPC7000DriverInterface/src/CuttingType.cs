/*
 * Each value is a distinct power of two, bits 0 to 7, so values can be OR-ed into one byte-sized
 * set; Longitudinal | PlanLongitudinal gives 9.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    public class CuttingType
    {
        public const int Longitudinal = 1;
        public const int Traversal = 2;
        public const int Separating = 4;
        public const int PlanLongitudinal = 8;
        public const int PlanTraversal = 16;
        public const int ActualLongitudinal = 32;
        public const int ActualTraversal = 64;
        public const int ActualAfter = 128;
    }
}
