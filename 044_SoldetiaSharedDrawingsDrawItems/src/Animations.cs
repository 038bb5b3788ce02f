using System.Collections.Generic;
using Soldetia.Shared.Drawings.DrawItems;
using System.Windows.Media.Animation;
using Soldetia.Shared.WPF.Lib.Controls.Animation;
using System;

namespace Soldetia.Shared.Drawings.DrawItems
{
	/// <summary>
	/// Represents a set of animations.
	/// \date    2020-01-22
	/// \version 2.1.0
	/// \since   2.1.0
	/// </summary>
	/// <seealso cref="Dictionary{string, Animation}" />
	public class Animations : Dictionary<string, Animation>
	{
		#region Public Methods


 		/// <summary>
 		/// Returns a value indicating whether an animation with the specified key exists.
 		/// </summary>
 		/// <param name="name"></param>
 		/// <returns></returns>
		public bool HasAnimation(string name)
		{
			// A null name throws ArgumentNullException from the dictionary.
			return ContainsKey(name);
		}

		/// <summary>
		/// Adds an animation to the animation dictionary.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="animation"></param>
		/// <exception cref="InvalidOperationException">Thrown, when the animation already exists.</exception>
		public void AddAnimation(string name, Animation animation)
		{
			// A duplicate name throws InvalidOperationException here instead of the dictionary's
			// ArgumentException. The existing entry is kept.
			if (HasAnimation(name)) {
				throw new InvalidOperationException($"Can't add animation {name}, because it is already added.");
			}
			Add(name, animation);			
		}

		/// <summary>
		/// Gets the animation from its name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>The animation, or null if none exists with that name.</returns>
		public Animation GetAnimation(string name)
		{
			// An unknown name yields null. Begin, Pause, Resume and Stop then do nothing rather
			// than throw.
			Animation ret = null;
			if (HasAnimation(name)) {
				ret = this[name];
			}
			return ret;
		}

		/// <summary>
		/// Begins the animation..
		/// </summary>
		/// <param name="name">The name.</param>
		/// 
		public void Begin(string name)
		{
			Animation animation = GetAnimation(name);
			animation?.Begin();
		}

		/// <summary>
		/// Pauses the animation.
		/// </summary>
		/// <param name="name">The name.</param>
		public void Pause(string name)
		{
			Animation animation = GetAnimation(name);
			animation?.Pause();
		}

		/// <summary>
		/// Resumes the animation.
		/// </summary>
		/// <param name="name">The name.</param>
		public void Resume(string name)
		{
			Animation animation = GetAnimation(name);
			animation?.Resume();
		}

		/// <summary>
		/// Stops the animation.
		/// </summary>
		/// <param name="name">The name.</param>
		public void Stop(string name)
		{
			Animation animation = GetAnimation(name);
			animation?.Stop();
		}

		/// <summary>
		/// Gets the animation state from its name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>Soldetia.Shared.WPF.Lib.Controls.Animation.AnimationState.</returns>
		public AnimationState GetAnimationState(string name)
		{
			Animation animation = GetAnimation(name);
			if (animation != null) {
				return animation.AnimationState;
			}
			// An unknown name reports Stopped, so callers cannot tell it apart from a stopped
			// animation.
			return AnimationState.Stopped;
		}

		/// <summary>
		/// Sets the animation according to its state.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="state"></param>
		public void SetAnimationState(string name, AnimationState state)
		{
			Animation animation = GetAnimation(name);
			if (animation != null) {
				switch (state) {
					case AnimationState.Paused:
						animation.Pause();
						break;
					case AnimationState.Stopped:
						animation.Stop();
						break;
					// Running always restarts from the beginning through Begin. Only a state value
					// other than the three named ones resumes.
					case AnimationState.Running:
						animation.Begin();
						break;
					default:
						animation.Resume();
						break;
				}
			}
		}

		#endregion Public Methods

	}
}
