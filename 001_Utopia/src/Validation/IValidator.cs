/*
 * Contract for a validator that gathers named errors or an exception about some data and exposes a
 * summary and response.
 */
using System;
using System.Collections.Generic;

namespace Utopia.Validation
{
    public interface IValidator
    {
        object Data { get; set; }
        Dictionary<string, string> Errors { get; set; }
        Exception Exception { get; set; }

        string ErrorTitle { get; }
        string ErrorMessage { get; }
        bool IsValid { get; }
        bool IsException { get; }

        IValidatorResponse Response { get; }

        IValidator AddError(string name, string message);
    }
}
