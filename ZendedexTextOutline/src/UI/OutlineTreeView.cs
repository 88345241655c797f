/*
 * Shows a CodeElement tree in a tree view and hides word leaves by default. Block nodes are
 * labelled by element name and type name, and other nodes show their code text.
 */
using System;
using System.Collections.Generic;
using Zendedex.UI.Controls;
using Zendedex.ContainerModel;
using System.ComponentModel;

namespace Zendedex.Text.Outline.UI
{
    public class OutlineTreeView:ContainerItemTreeViewCore<CodeElement>
    {
        private bool _hideWords = true;

        /// <summary>
        /// DefaultValue(true) matches the field's initial value, so designers treat true as
        /// unchanged.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool HideWords
        {
            get
            {
                return _hideWords;
            }
            set
            {
                _hideWords = value;
            }
        }

        protected override IEnumerable<IContainerItem<CodeElement>> GetSubItems(IContainerItem<CodeElement> item)
        {
            return base.GetSubItems(item);
        }

        protected override void OnBeforeAppendingContainerItem(object sender, ContainerItemTreeNodeCancelEventArgs<CodeElement> args)
        {
            // Cancel is set before the base handler is called, so the base sees the cancelled
            // state. With HideWords false, words are appended like any other element.
            if (args.Item.Value is Word && HideWords)
            {
                args.Cancel = true;
            }

            base.OnBeforeAppendingContainerItem(sender, args);
        }

        protected override void OnFormatContainerItem(object sender, ContainerItemTreeNodeEventArgs<CodeElement> args)
        {
            CodeElement theElement = args.Item.Value;

            if (theElement is Block)
            {
                // Only the first TypeName attribute is used. Without one, the label is just the
                // bracketed element name.
                Attribute theTypeNameAttr = theElement.Attributes.GetFirst("TypeName");

                if (theTypeNameAttr != null)
                {
                    args.Node.Text = string.Format("[{0}] {1}", theElement.ElementName, theTypeNameAttr.Value);
                }
                else
                {
                    args.Node.Text = string.Format("[{0}]", theElement.ElementName);
                }
            }
            else
            {
                args.Node.Text = theElement.Code;
            }

            base.OnFormatContainerItem(sender, args);
        }
    }
}
