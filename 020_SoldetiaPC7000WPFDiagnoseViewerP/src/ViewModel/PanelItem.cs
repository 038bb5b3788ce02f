using System.Windows.Input;

using Soldetia.PC7000.WPF.DiagnoseViewerPage.View;

namespace Soldetia.PC7000.WPF.DiagnoseViewerPage.ViewModel
{
    /// <summary>
    /// One open dock panel: its header text, the panel view, the command that closes it and the
    /// area it shows (the command's parameter).
    /// </summary>
    public class PanelItem
    {
        public PanelItem(string header, DiagnoseViewerPanel view, ICommand removeCommand, SelectionEnum type)
        {
            Header = header;
            View = view;
            RemoveCommand = removeCommand;
            Type = type;
        }

        public string Header { get; private set; }

        public DiagnoseViewerPanel View { get; private set; }

        public ICommand RemoveCommand { get; private set; }

        public SelectionEnum Type { get; private set; }
    }
}
