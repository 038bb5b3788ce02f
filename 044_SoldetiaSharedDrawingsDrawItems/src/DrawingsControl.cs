using System;
using Soldetia.Shared.Drawings.DrawItems.ViewModel;
using System.Windows;
using Soldetia.Shared.Drawings.DrawItems.Items;
using System.Windows.Controls;


namespace Soldetia.Shared.Drawings.DrawItems
{
	/// <summary>
	/// Custom control to populate and manage drawing-events.
	/// \date    2020-01-22
	/// \version 2.1.0
	/// \since   2.1.0
	/// </summary>
	/// <seealso cref="System.Windows.Controls.Control" />
	[TemplatePart(Name = "PART_DrawingsCanvas", Type = typeof(Canvas))]
	public class DrawingsControl : Control
	{
		#region Private Fields

		/// <summary>
		/// Containing drawing canvas instance
		/// </summary>
		Canvas _canvas;

		#endregion Private Fields

		#region Public Fields

		/// <summary>
		/// Identifies the ScaleX dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleXProperty;

		/// <summary>
		/// Identifies the ScaleY dependency property.
		/// </summary>
		public static readonly DependencyProperty ScaleYProperty;

		/// <summary>
		/// Identifies the BorderVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderVisibilityProperty;

		/// <summary>
		/// Identifies the DrawingsViewModel dependency property.
		/// </summary>
		public static readonly DependencyProperty DrawingsViewModelProperty;

		#endregion Public Fields

		#region Public Constructors

		/// <summary>
		/// Static constructor. 
		/// </summary>
		static DrawingsControl()
		{
			// All four properties use AffectsRender. The scales default to 1.0, meaning no
			// scaling. The border is hidden and the view model is null until set.
			ScaleXProperty = DependencyProperty.Register("ScaleX", typeof(double), typeof(DrawingsControl), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));
			ScaleYProperty = DependencyProperty.Register("ScaleY", typeof(double), typeof(DrawingsControl), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));
			BorderVisibilityProperty = DependencyProperty.Register("BorderVisibility", typeof(Visibility), typeof(DrawingsControl), new FrameworkPropertyMetadata(Visibility.Hidden, FrameworkPropertyMetadataOptions.AffectsRender));
			DrawingsViewModelProperty = DependencyProperty.Register("DrawingsViewModel", typeof(DrawingsViewModel), typeof(DrawingsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
			// Makes WPF look up the default style keyed by this type. Without it the control keeps
			// Control's style, gets no template, and PART_DrawingsCanvas is never found.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DrawingsControl), new FrameworkPropertyMetadata(typeof(DrawingsControl)));
		}

		#endregion Public Constructors

		#region Public Methods

		/// <summary>
		/// Builds the visual tree for the <see cref="DrawingsControl"/> when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// This is null when the template lacks the part or the part is not a Canvas.
			_canvas = Template.FindName("PART_DrawingsCanvas", this) as Canvas;
		}

		#endregion Public Methods

		#region Public Properties

		/// <summary>
		/// Gets the drawings canvas instance.
		/// </summary>
		public Canvas DrawingsCanvas => _canvas;

		/// <summary>
		/// Gets or sets the scaling factor in X axis.
		/// </summary>
		public double ScaleX
		{
			get => (double)GetValue(ScaleXProperty);
			set => SetValue(ScaleXProperty, value);
		}

		/// <summary>
		/// Gets or sets the scaling factor in Y axis.
		/// </summary>
		public double ScaleY
		{
			get => (double)GetValue(ScaleYProperty);
			set => SetValue(ScaleYProperty, value);
		}

		/// <summary>
		/// Gets or sets the border visibility.
		/// </summary>
		public Visibility BorderVisibility
		{
			get => (Visibility)GetValue(BorderVisibilityProperty);
			set => SetValue(BorderVisibilityProperty, value);
		}

		/// <summary>
		/// Gets or sets the drawings view model.
		/// </summary>
		public DrawingsViewModel DrawingsViewModel
		{
			get => (DrawingsViewModel)GetValue(DrawingsViewModelProperty);
			set => SetValue(DrawingsViewModelProperty, value);
		}

        #endregion Public Properties        
    }
}
