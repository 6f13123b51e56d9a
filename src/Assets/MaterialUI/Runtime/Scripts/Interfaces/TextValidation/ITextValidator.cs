using UnityEngine;
using UnityEngine.UI;

namespace MaterialUI
{
    /// <summary>
	/// Interface for validating a text in a MaterialInputField.
    /// </summary>
    public interface ITextValidator
    {
        /// <summary>
        /// Init the text validator with the material input field. The MaterialInputField component calls this method in its Start().
        /// </summary>
		void Init(MaterialInputField materialInputField);

		/// <summary>
		/// Return true if the text is valid.
		/// </summary>
		bool IsTextValid();
    }
}
