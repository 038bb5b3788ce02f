/*
 * Carries an error code, text and name. The constructor is private, so outside code creates
 * instances through Create, though every property stays publicly settable afterwards.
 */
namespace Soldetia.PC7000.Driver.Interface
{
    public class PviError
    {
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; }
        public string Name { get; set; }

        PviError(int errorCode, string errorText, string name)
        {
            ErrorCode = errorCode;
            ErrorText = errorText;
            Name = name;
        }

        public static PviError Create(int errorCode, string errorText, string name)
        {
            return new PviError(errorCode, errorText, name);
        }
    }
}
