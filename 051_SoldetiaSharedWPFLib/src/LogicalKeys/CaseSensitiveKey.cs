/*
 * A MultiCharacterKey with no added behaviour; its constructor forwards key code and display list
 * unchanged.
 */
using System.Collections.Generic;
using Soldetia.Shared.Common.WinApi;

namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
    public class CaseSensitiveKey : MultiCharacterKey
    {
        public CaseSensitiveKey(VirtualKeyCode keyCode, IList<string> keyDisplays)
            : base(keyCode, keyDisplays)
        {
        }
    }
}
