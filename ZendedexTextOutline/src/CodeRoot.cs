/*
 * A code element that names itself "$root$" when constructed.
 */
using Zendedex.ContainerModel;

namespace Zendedex.Text.Outline
{
    public class CodeRoot : CodeElement
    {
        public CodeRoot()
        {
            this.Name = "$root$";
        }
    }
}
