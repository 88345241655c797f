/*
 * An abstract base for options descriptors whose subclasses supply pages by name, a map of page
 * information, and reset and save behaviour.
 */
using System.Collections.Generic;

namespace Zendedex.UI.Forms.Options
{
    public abstract class OptionsDescriptorBase
    {
        public OptionsDescriptorBase()
        {
            // InitializePages is virtual and is called here, so an override runs before the
            // derived class's constructor body has set any fields.
            InitializePages();
        }

        public virtual void InitializePages() { }

        public abstract void ResetOptions();

        public abstract void SaveOptions();

        public abstract IDictionary<string,string> GetOptionsPagesInfo();

        public abstract OptionsPageBase GetOptionsPage(string name);
    }
}
