namespace Soldetia.PC7000.UIService.Interface
{
    using System.Windows;

    /// <summary>
    /// Interface for displaying the dialog to give all information for the robot arm.
    /// </summary>
    public interface IRobotFeedDialogService
    {
        /// <summary>
        /// Open an view to drive the robot.
        /// </summary>
        /// <param name="setupParam">
        /// The setup parameter of the robot dialog box.
        /// </param>
        /// <param name="owner">
        /// (Optional) The owner window of the robot dialog.
        /// </param>
        /// <returns>
        /// True if there is a dialog result from a user interaction; false, otherwise.
        /// </returns>
        bool OpenDialog(RobotParam setupParam, Window owner = null);
        /// <summary>
        /// CreateWindow and OpenWindow take the same RobotParam as OpenDialog, which starts at one
        /// plate unless changed.
        /// </summary>
        bool CreateWindow(RobotParam setupParam, Window owner = null);
        bool OpenWindow(RobotParam param, Window owner = null);
        /// <summary>
        /// Shows the window when true and hides it when false; it acts on a window created earlier.
        /// </summary>
        void ShowWindow(bool show);
    }
}
