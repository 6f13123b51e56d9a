using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MaterialUI
{
    /// <summary>
    /// Interface for adding new ripples.
	/// The RippleCreator calls OnCreateRipple and OnDestroyRipple for this interface where the interface should create and destroy it.
	/// The interface also has a RippleData property which contains data about a ripple and also a callback for when the ripple destroys itself.
    /// </summary>
    public interface IRippleCreator
    {
		/// <summary>
		/// Called when a ripple creator should create a ripple.
		/// </summary>
		void OnCreateRipple();

		/// <summary>
		/// Called when a ripple creator should destroy a ripple that it has created itself.
		/// </summary>
		void OnDestroyRipple();

		/// <summary>
		/// Gets the RippleData for this ripple creator. This contains data about a ripple.
		/// </summary>
		RippleData rippleData { get; }
    }
}
