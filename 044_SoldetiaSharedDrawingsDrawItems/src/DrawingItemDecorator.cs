/*
 * Shows, hides and removes an adorner for the DrawingItem in this control's DataContext, driven by
 * the ShowDecorator dependency property. Setting the property to true creates the adorner the
 * first time in the nearest adorner layer, choosing its kind from the item's content type and
 * AdornerType string. Setting it to false only hides that adorner. While the adorner is shown, hit
 * testing on the item's content is switched off, and it is switched back on when the adorner is
 * hidden. Unloading removes the adorner from its layer, so the next show builds a fresh one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Soldetia.Shared.Drawings.DrawItems.Adorners;
using Soldetia.Shared.Drawings.DrawItems.Items;

namespace Soldetia.Shared.Drawings.DrawItems
{
    public class DrawingItemDecorator : Control
    {
        /// <summary>
        /// Null until the first successful show and again after unload; otherwise it is reused by
        /// later shows and hides.
        /// </summary>
        private Adorner _adorner;

        public DrawingItemDecorator()
        {
            // Without this handler the adorner would stay in the adorner layer after the control
            // leaves the visual tree.
            Unloaded += new RoutedEventHandler(DrawingItemDecoratorUnloaded);
        }

        /// <summary>
        /// Defaults to false; every change goes through ShowDecoratorPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ShowDecoratorProperty =
            DependencyProperty.Register("ShowDecorator", typeof(bool), typeof(DrawingItemDecorator),
            new FrameworkPropertyMetadata( false, ShowDecoratorPropertyChanged ) );

        public bool ShowDecorator
        {
            get { return (bool)GetValue(ShowDecoratorProperty); }
            set { SetValue(ShowDecoratorProperty, value); }
        }

        private void HideAdorner()
        {
            // The adorner is hidden, not removed, so it can be shown again later. Hit testing is
            // restored even when no adorner exists.
            if (_adorner != null)
            {
                _adorner.Visibility = Visibility.Hidden;
            }

            SetHitTestVisibleArea(true);
        }

        private void ShowAdorner()
        {
            if (_adorner == null)
            {
                // With no adorner layer above this control, nothing is created and the field stays
                // null, so the next show tries again.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    var item = this.DataContext as DrawingItem;
                    if (item != null)
                    {
                        // Line content always gets ResizeRotateLineAdorner, whatever AdornerType
                        // is. Any content that is neither line nor rect content gets no adorner.
                        if (item.Content is DrawingLineContent)
                            _adorner = new ResizeRotateLineAdorner(item);
                        else if (item.Content is DrawingRectContent)
                        {
                            // The match is exact and case-sensitive; any other value, for example
                            // "Select", falls through to SelectAdorner.
                            if (item.AdornerType.Equals("Resize"))
                                _adorner = new ResizeAdorner(item);
                            else if (item.AdornerType.Equals("ResizeRotate"))
                                _adorner = new ResizeRotateAdorner(item);
                            else if (item.AdornerType.Equals("SelectAnimate"))
                                _adorner = new SelectAnimationAdorner(item);
                            else
                                _adorner = new SelectAdorner(item);
                        }                        

                        if (_adorner != null)
                        {
                            _adorner.ClipToBounds = true;
                            layer.Add(_adorner);

                            _adorner.Visibility = (ShowDecorator ? Visibility.Visible : Visibility.Hidden);
                        }
                    }
                }
            }
            else
            {
                _adorner.Visibility = Visibility.Visible;
            }

            // Runs even when no adorner could be created, so the content stops taking hits in that
            // case too.
            SetHitTestVisibleArea(false);
        }

        /// <summary>
        /// Does nothing unless DataContext is a DrawingItem whose Content is a DrawingBaseContent.
        /// </summary>
        private void SetHitTestVisibleArea(bool flag)
        {
            var item = this.DataContext as DrawingItem;
            if (item != null)
            {
                var content = item.Content as DrawingBaseContent;
                if (content != null)
                {
                    content.IsHitTestVisible = flag;
                }
            }
        }

        private void DrawingItemDecoratorUnloaded(object sender, RoutedEventArgs e)
        {
            if (_adorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Remove(_adorner);
                }

                // Cleared even when no layer was found, so a later show creates a new adorner.
                _adorner = null;
            }
        }

        private static void ShowDecoratorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DrawingItemDecorator decorator = (DrawingItemDecorator)d;

            if ((bool)e.NewValue)
            {
                decorator.ShowAdorner();
            }
            else
            {
                decorator.HideAdorner();
            }
        }
    }
}
