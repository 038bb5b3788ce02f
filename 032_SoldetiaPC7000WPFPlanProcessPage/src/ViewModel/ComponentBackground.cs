/*
 * Builds nine background brushes once, one for each pair of texture and plan status, and hands
 * them out by lookup. The None row holds solid colours taken from the colour view model. The
 * Horizontal row holds image brushes from packed resource images. The Vertical row reuses those
 * images turned by a quarter turn. GetBrush only indexes the table, so callers receive the
 * prebuilt brushes rather than new ones.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Soldetia.Shared.WPF.ViewModel;

namespace Soldetia.PC7000.WPF.PlanProcessPage.ViewModel
{
  /// <summary>
  /// Contains master background brushes (solid colors and texture) for drawing and return brush on request (see <see cref="GetBrush"/>).
  /// </summary>
  public class ComponentBackground
    {
        /// <summary>
        /// Plan/Part status
        /// </summary>
        public enum Status { Done = 0, InProgress = 1, HoldOn = 2  }
        /// <summary>
        /// Texture
        ///
        /// Vertical will be turned by 90°
        /// </summary>
        public enum Texture { None = 0, Horizontal = 1, Vertical = 2 }
        /// <summary>
        /// The table is indexed as [texture, status]. Both enums run from 0 to 2, so each of the
        /// nine combinations has exactly one slot, and the constructor fills each slot once.
        /// </summary>
        readonly Brush[,] _bgBrush = new Brush[3, 3];
        public ComponentBackground(ColorsViewModel cvm)
        {
            _bgBrush[(int)Texture.None,(int)Status.Done] = new SolidColorBrush(cvm.PlanStatusDoneClr);
            _bgBrush[(int)Texture.None, (int)Status.InProgress] = new SolidColorBrush(cvm.PlanStatusInProgressClr);
            _bgBrush[(int)Texture.None, (int)Status.HoldOn] = new SolidColorBrush(cvm.OverviewOnMachineClr);

            _bgBrush[(int)Texture.Horizontal, (int)Status.Done] = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_Finished_h.png")));
            _bgBrush[(int)Texture.Horizontal, (int)Status.InProgress] = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_InProcess_h.png")));
            _bgBrush[(int)Texture.Horizontal, (int)Status.HoldOn] = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_HoldOn_h.png")));

            // Centre 0.5/0.5 is in the brush's relative 0–1 coordinates, so the image turns 90°
            // about its middle rather than about its top-left corner.
            RotateTransform rotTrans = new RotateTransform()
            {
                CenterX = 0.5,
                CenterY = 0.5,
                Angle = 90
            };
            // Vertical brushes load the same horizontal images as the Horizontal row and only add
            // the rotation. All three share this one transform instance.
            _bgBrush[(int)Texture.Vertical, (int)Status.Done] = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_Finished_h.png"))) {RelativeTransform = rotTrans };
            _bgBrush[(int)Texture.Vertical, (int)Status.InProgress] = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_InProcess_h.png"))) {RelativeTransform = rotTrans  };
            _bgBrush[(int)Texture.Vertical, (int)Status.HoldOn] = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/Soldetia.Shared.WPF.Resources;component/Images/Background_HoldOn_h.png"))) {RelativeTransform = rotTrans  };
        }

        /// <summary>
        /// Returns the corresponding brush with the given parameters.
        /// </summary>
        /// <param name="t">Requested texture</param>
        /// <param name="s">Requested status <see cref="Status"/></param>
        /// <returns> <see cref="SolidColorBrush"/> or <see cref="ImageBrush"/></returns>
        public Brush GetBrush(Texture t, Status s)
        {
            // The stored instance is returned, so two calls for the same pair, such as (Vertical,
            // Done), yield the same brush object. An enum value cast from outside 0–2 throws
            // IndexOutOfRangeException.
            return _bgBrush[(int)t, (int)s];
        }
    }
}
