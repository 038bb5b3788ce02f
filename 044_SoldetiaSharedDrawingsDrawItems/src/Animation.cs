using System.Windows;
using System.Windows.Media.Animation;
using Soldetia.Shared.WPF.Lib.Controls.Animation;

namespace Soldetia.Shared.Drawings.DrawItems
{
	/// <summary>
	/// Animation helper.
	/// \date    2020-01-22
	/// \version 2.1.0
	/// \since   2.1.0
	/// </summary>
	public class Animation
	{
		#region Private Fields

		/// <summary>
		/// The animation containing storyboard.
		/// </summary>
		Storyboard _storyboard;

		/// <summary>
		/// The current animation state.
		/// </summary>
		AnimationState _animationState;
		/// <summary>
		/// Indicates wether the animation should start automatically
		/// </summary>
		bool _autoPlay;

		/// <summary>
		/// The containing framework element
		/// </summary>
		readonly FrameworkElement _containingObject;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="containingObject"></param>
		public Animation(FrameworkElement containingObject)
		{
			// Every storyboard call below targets this element, so one Storyboard can run
			// separately for each containing element.
			_containingObject = containingObject;
		}

		#endregion Public Constructors

		#region Public Properties

		/// <summary>
		/// Gets ir sets wether the animation should start automatically.
		/// </summary>
		public bool AutoPlay
		{
			get => _autoPlay;
			set
			{
				_autoPlay = value;
				// Stop always runs first, so setting AutoPlay to false halts a running storyboard.
				// This path leaves AnimationState unchanged.
				if (_storyboard != null) {
					_storyboard.Stop(_containingObject);
					if (_autoPlay) {
						_storyboard.Begin(_containingObject, true);
					}
				}
			}
		}

		/// <summary>
		/// Gets the current animation state
		/// </summary>
		public AnimationState AnimationState => _animationState;

		/// <summary>
		/// Gets or sets the containing storyboard.
		/// </summary>
		/// <value>The storyboard.</value>
		public Storyboard Storyboard
		{
			get => _storyboard;
			// Unlike ApplyAnimation, this neither stops the previous storyboard nor starts the new
			// one.
			set => _storyboard = value;
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Applies another animation.
		/// </summary>
		/// <param name="sb"></param>
		public void ApplyAnimation(Storyboard sb)
		{
			if (_storyboard != null) {
				_storyboard.Stop(_containingObject);
				_animationState = AnimationState.Stopped;
			}
			_storyboard = sb;
			if (_storyboard != null && _autoPlay) {
				// isControllable true is what lets Pause, Resume and Stop act on this storyboard
				// for the same containing element. AnimationState is set to Running here.
				_animationState = AnimationState.Running;
				_storyboard.Begin(_containingObject, true);
			}
		}

		/// <summary>
		/// Begins the animation.
		/// </summary>
		public void Begin()
		{
			if (_storyboard != null) {
				// The state is set before Begin, so it reads Running even if Begin throws.
				_animationState = AnimationState.Running;
				_storyboard.Begin(_containingObject, true);
			}
		}

		/// <summary>
		/// Pauses the animation.
		/// </summary>
		public void Pause()
		{
			if (_storyboard != null) {
				_animationState = AnimationState.Paused;
				_storyboard.Pause(_containingObject);
			}
		}

		/// <summary>
		/// Resumes the animation.
		/// </summary>
		public void Resume()
		{
			if (_storyboard != null) {
				_animationState = AnimationState.Running;
				_storyboard.Resume(_containingObject);
			}
		}

		/// <summary>
		/// Stops the animation.
		/// </summary>
		public void Stop()
		{
			if (_storyboard != null) {
				_animationState = AnimationState.Stopped;
				_storyboard.Stop(_containingObject);
			}
		}

		#endregion Public Methods

	}
}
