/*
 * Contract for validating one field; an empty string means it passed.
 */
namespace RegisterService.Form.Validate
{
    interface IFormValidate
    {
        string Validate();
    }
}
