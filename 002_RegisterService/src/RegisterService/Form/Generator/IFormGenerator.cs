/*
 * Contract for turning one field definition into an HTML fragment.
 */
namespace RegisterService.Form.Generator
{
    interface IFormGenerator
    {
        string Generate();
    }
}
