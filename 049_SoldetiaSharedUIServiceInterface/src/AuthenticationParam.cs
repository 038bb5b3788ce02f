/*
 * Carries one settable password string; the class does no checking of it.
 */
namespace Soldetia.Shared.UIService.Interface {
    public class AuthenticationParam {
        #region Properties
        public string Password { get; set; }
        #endregion
    }
}
