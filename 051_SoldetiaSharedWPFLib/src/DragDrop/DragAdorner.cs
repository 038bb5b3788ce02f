/*
 * Shows a semi-transparent copy of the dragged data over an element during drag and drop. The
 * constructor wraps the data in a ContentPresenter drawn with the given template at 0.75 opacity,
 * then adds the adorner to the layer, so it is visible as soon as it is built. The adorner reports
 * that presenter as its only visual child and measures and arranges it at the presenter's own
 * desired size. Callers move it with UpdatePosition, whose stored offsets GetDesiredTransform
 * applies after the layer's default transform, and remove it with Dispose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Soldetia.Shared.WPF.Lib.DragDrop
{
    /// <summary>
    /// Această clasă implementează un adorn vizual ce va fi afișat în timpul unei
    /// operații drag & drop pentru acțiunea de 'drag'.
    /// </summary>
    public class DragAdorner : Adorner, IDisposable
    {
        /// <summary>
        /// Only visual child, created once in the constructor, so GetVisualChild and
        /// VisualChildrenCount never see null.
        /// </summary>
        private readonly ContentPresenter _contentPresenter;
        /// <summary>
        /// Layer the adorner joins on construction and leaves in Dispose; kept so position changes
        /// can ask it to re-layout.
        /// </summary>
        private readonly AdornerLayer _adornerLayer;
        /// <summary>
        /// Offsets from the adorned element's top-left corner; both start at 0, so before the first
        /// UpdatePosition the visual sits directly over the element.
        /// </summary>
        private double _leftOffset;
        private double _topOffset;

        /// <summary>
        /// Inițializează o nouă instanță a clasei DragAdorner.
        /// </summary>
        /// <param name="data">Data obiectului adornat.</param>
        /// <param name="dataTemplate">DataTemplate care indică datele reprezentative.</param>
        /// <param name="adornedElement">Elementul care trebuie adornat.</param>
        /// <param name="adornerLayer">AdornerLayer obiectului curent.</param>
        public DragAdorner(object data, DataTemplate dataTemplate, UIElement adornedElement,
          AdornerLayer adornerLayer) : base(adornedElement)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (adornerLayer == null)
            {
                throw new ArgumentNullException("adornerLayer");
            }

            _adornerLayer = adornerLayer;

            _contentPresenter = new ContentPresenter
            {
                Content = data,
                ContentTemplate = dataTemplate,
                Opacity = 0.75,
            };

            // Adding here means construction alone shows the adorner, so each instance must be
            // disposed or it stays in the layer.
            _adornerLayer.Add(this);
        }

        /// <summary>
        /// Determină dimensiunile vizuale.
        /// </summary>
        /// <param name="constraint">Constrângeri.</param>
        /// <returns>Mărimile desiderate.</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // The adorner's size follows the templated content: the presenter is measured against
            // the layer's constraint and its desired size is adopted.
            _contentPresenter.Measure(constraint);
            return _contentPresenter.DesiredSize;
        }

        /// <summary>
        /// Determină spațiul final pentru un element în timpul procesului de aranjare.
        /// </summary>
        /// <param name="finalSize">Potențialul spațiu de aranjare.</param>
        /// <returns>Spațiul final.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The presenter fills the arranged area from (0,0); the position on screen comes from
            // GetDesiredTransform, not from arrange.
            _contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }


        /// <summary>
        /// Returneaz un element copil în funcție de index dat. Necesar de aplicație.
        /// </summary>
        /// <param name="index">Indexul elementului care trebuie returnat.</param>
        /// <returns>Un element copil pe poziția index.</returns>
        protected override Visual GetVisualChild(int index)
        {
            // The index is ignored because VisualChildrenCount is 1, so only index 0 is requested.
            return _contentPresenter;
        }

        /// <summary>
        /// Returnează numărul de elemente copil.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Actualizează poziția adorn-ului în timp ce userul face drag & move.
        /// </summary>
        /// <param name="left">Offset-ul la stânga în raport cu stânga obiectului.</param>
        /// <param name="top">Offset-ul de sus în raport cu partea de sus a obiectului.</param>
        public void UpdatePosition(double left, double top)
        {
            // New values replace the old offsets rather than adding to them; UpdatePosition(10,
            // 20) followed by (15, 20) leaves the visual 15 units right of the element, not 25.
            _leftOffset = left;
            _topOffset = top;
            if (_adornerLayer != null)
            {
                // Asking the layer to update this element makes it query GetDesiredTransform
                // again, which picks up the new offsets.
                _adornerLayer.Update(AdornedElement);
            }
        }

        /// <summary>
        /// Returneaz obiectul GeneralTransform ce trebuie să fie utilizat pentru a testa
        /// potntialul obiect țintă pentru drop.
        /// </summary>
        /// <param name="transform">Obiectul GeneralTransform implicită pentru element.</param>
        /// <returns>Obiectul General Transform în urma poziționării obțurului.</returns>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // Order matters: the base transform places the adorner over the element, then the
            // translation shifts it; for an untransformed element at (100, 50) in the layer with
            // offsets (30, -10), the visual lands at (130, 40).
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));

            return result;
        }

        /// <summary>
        /// Elimină de la randare adorn-ul curent.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Eliberează, în mod opțional, starea obiectului curent.
        /// </summary>
        /// <param name="disposing">Indicator care specifică eliberarea stării.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing from the layer is the only cleanup this adorner does.
                _adornerLayer.Remove(this);
            }
        }
    }
}
