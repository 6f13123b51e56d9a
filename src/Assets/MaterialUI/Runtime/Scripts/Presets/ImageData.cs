using UnityEngine;

namespace MaterialUI
{
	/// <summary>
	/// Enum for which type the image data is.
	/// </summary>
	public enum ImageDataType
	{
		/// <summary>
		/// Sprite is the first member, so default(ImageDataType) is Sprite.
		/// </summary>
		Sprite,
		VectorImage
	}
}
