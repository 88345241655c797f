/*
 * A design-time collection editor that adds nothing to the base CollectionEditor and only passes
 * the edited type through.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System;

namespace Zendedex.UI.Components
{
    public class StringKeyedDictionaryEditor : CollectionEditor
    {
        public StringKeyedDictionaryEditor(Type type) : base(type)
        { }
    }
}
