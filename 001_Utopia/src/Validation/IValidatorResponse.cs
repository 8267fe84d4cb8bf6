/*
 * Contract for a validator's result: a payload and a pass flag.
 */
namespace Utopia.Validation
{
    public interface IValidatorResponse
    {
        object Data { get; set; }
        bool IsValid { get; set; }

    }
}
