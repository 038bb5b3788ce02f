/*
 * Shows the SelectAdorner frame and pulses its opacity whenever the adorner becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Soldetia.Shared.Drawings.DrawItems.Adorners
{
    /// <summary>
    /// The selection frame of SelectAdorner, fading in and out while it shows.
    /// </summary>
    public class SelectAnimationAdorner : SelectAdorner
    {
        public SelectAnimationAdorner(DrawingItem item) : base(item)
        {
            IsVisibleChanged += (s, e) => Animate((bool)e.NewValue);
        }

        private void Animate(bool visible)
        {
            // Opacity runs from 1 to 0.2 in 0.6 s and back, a 1.2 s cycle repeated forever. On
            // hiding, the null animation removes it, so opacity returns to its set value.
            var animation = visible
                ? new DoubleAnimation(1, 0.2, new Duration(TimeSpan.FromSeconds(0.6))) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever }
                : null;
            BeginAnimation(OpacityProperty, animation);
        }
    }
}
