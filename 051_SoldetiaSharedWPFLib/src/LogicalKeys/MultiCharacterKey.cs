namespace Soldetia.Shared.WPF.Lib.LogicalKeys
{
  using System;
  using System.Collections.Generic;
  using Common.WinApi;
  using Properties;

  public class MultiCharacterKey : VirtualKey
  {
    private int _selectedIndex;

    /// <summary>
    /// Gets or sets all of the keys at the key, corresponding to this shifted key,
    /// e.g. -ish (4 signs: = + ± ~).
    /// </summary>
    public IList<string> KeyDisplays
    {
      get;
      protected set;
    }
    /// <summary>
    /// Gets or sets the key that is currently being displayed.
    /// </summary>
    public string SelectedKeyDisplay
    {
      get;
      protected set;
    }
    /// <summary>
    /// Gets or sets the currently selected index.
    /// </summary>
    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set
      {
        if (value != _selectedIndex)
        {
          _selectedIndex = value;
          // value must be a valid index into KeyDisplays, otherwise the list indexer throws.
          SelectedKeyDisplay = KeyDisplays[value];
          DisplayName = SelectedKeyDisplay;
          OnPropertyChanged("SelectedIndex");
          OnPropertyChanged("SelectedKeyDisplay");
        }
      }
    }

    public MultiCharacterKey(VirtualKeyCode keyCode, IList<string> keyDisplays)
        : base(keyCode)
    {
      if (keyDisplays == null) throw new ArgumentNullException("keyDisplays");
      // At least one display is needed because element 0 is shown at first, matching the initial
      // SelectedIndex of 0.
      if (keyDisplays.Count <= 0)
      {
        throw new ArgumentException(Resource.MultiCharacterKeyDisplays, "keyDisplays");
      }

      KeyDisplays = keyDisplays;
      SelectedKeyDisplay = keyDisplays[0];
      DisplayName = keyDisplays[0];
    }
  }
}
