/*
 * Names five error kinds, from a login failure to an empty question.
 */
using UnityEngine;

public enum ErrorType
{
    loginError,
    emailValidation,
    ApiValidation,
    InternetConnection,
    AskQuestionEmpty,
}
