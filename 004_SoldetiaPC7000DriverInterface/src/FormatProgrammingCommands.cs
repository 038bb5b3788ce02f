/*
 * Adds format-programming codes to the shared Commands set. Here MaterialSlideSetPoint is 103,
 * whereas most other mode classes use 101 for it.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    public class FormatProgrammingCommands : Commands
    {
        public const int Correction = 101;
        public const int BasicPosition = 102;
        public const int MaterialSlideSetPoint = 103;
        public const int CuttingDirection = 104;
        public const int CutFinishedSeen = 201;
        public const int PressureBarDown = 202;
        public const int CorrectAxis = 254;
    }
}
