/*
 * Lets a component expose an OptionDataList that others can read and replace.
 */
using UnityEngine;

namespace MaterialUI
{
    public interface IOptionDataListContainer
    {
	    OptionDataList optionDataList { get; set; }
    }
}
