/*
 * Contract for writing one posted field value into its definition element.
 */
using System.Xml.Linq;

namespace RegisterService.Form.Fill
{
    interface IFill
    {
        XElement Fill();
    }
}
