using System.Windows;

namespace Soldetia.Shared.Common
{
    /// <summary>
    /// What the message dialog shows. A button caption left null hides that button.
    /// </summary>
    public class MessageDialogInfo
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public MessageBoxImage Icon { get; set; }
        public string AcceptButton { get; set; }
        public string DeclineButton { get; set; }
        public string CancelButton { get; set; }
        public MessageDialogResult DefaultResult { get; set; }
        public Window Owner { get; set; }
    }

    /// <summary>
    /// Answer of the message dialog. The dialog has one accept, one decline and one cancel button;
    /// OK, Ok, Yes and AcceptButton are the callers' names for the accept answer.
    /// </summary>
    public enum MessageDialogResult
    {
        None = 0,
        Accept = 1,
        Decline = 2,
        Cancel = 3,
        Retry = 4,
        AcceptButton = Accept,
        OK = Accept,
        Ok = Accept,
        Yes = Accept
    }

    /// <summary>
    /// Arguments of a standard <see cref="MessageBox"/>.
    /// </summary>
    public class MessageBoxInfo
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public MessageBoxButton Buttons { get; set; }
        public MessageBoxImage Icon { get; set; }
        public MessageBoxResult DefaultResult { get; set; }
        public Window Owner { get; set; }
        public bool UseDefaultOwner { get; set; }
    }

    public enum ExceptionDialogResult
    {
        Close,
        Retry
    }

    public class ProgressDialogInfo
    {
        public Window ProgressDialogOwner { get; set; }
        public bool CanBeCanceled { get; set; }
        public string ProgressDisplayInformation { get; set; }
    }
}
