/*
 * Names the two cutting-mode codes; a zero value reads as Chain.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    public class CuttingMode
    {
        public const int Chain = 0;
        public const int Absolut = 1;
    }
}
