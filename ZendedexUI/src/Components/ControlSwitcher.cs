/*
 * Keeps a set of named controls and shows one at a time, docked, inside a container control.
 * SwitchTo takes the shown control out of the container. It then raises CreateControl for a name
 * that has no control yet, adds the chosen control to the container and records its name. The
 * controls dictionary and the current name are shared state that every other member reads or
 * changes. Setting ContainerControl moves the shown control into the new container. In the
 * designer, when nothing is shown, a PlaceHolder whose message names this switcher is shown
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zendedex.UI.Controls;
using Zendedex.Utilities;

namespace Zendedex.UI.Components
{
    [DefaultEvent("CreateControl"), ToolboxItemFilter("Zendedex.UI.Components")]
    public class ControlSwitcher : Component
    {
        /// <summary>
        /// Dictionary key of the design-time placeholder; it shares the dictionary with caller
        /// names, so a caller control registered under this key is shown in its place.
        /// </summary>
        const string placeHolderName = "PlaceHolder";

        #region Constructors

        public ControlSwitcher()
        {
            InitializeComponent();
        }

        public ControlSwitcher(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        #endregion

        #region Members
        IContainer components;

        /// <summary>
        /// Holds controls registered through the indexer, controls built by CreateControl handlers
        /// and the placeholder; removing an entry here does not dispose its control.
        /// </summary>
        Dictionary<string, Control> controls = new Dictionary<string, Control>();

        string _name;

        /// <summary>
        /// Fill by default, so a switched-in control covers its container.
        /// </summary>
        DockStyle _defaultDockStyle = DockStyle.Fill;

        /// <summary>
        /// Null until set; the public SwitchTo and Remove overloads pass it on as the container.
        /// </summary>
        Control _container;

        /// <summary>
        /// Name of the control now in the container, or null when none is shown.
        /// </summary>
        string _currentControlName;
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Occurs when a new control is required for switch.
        /// </summary>
        public event EventHandler<CreateControlEventArgs> CreateControl;

        public DockStyle DefaultDockStyle
        {
            get
            {
                return _defaultDockStyle;
            }
            set
            {
                _defaultDockStyle = value;
                // Runs on every set, even when the value is unchanged.
                OnDefaultDockStyleChanged();
            }
        }

        /// <summary>
        /// The getter returns null for an unknown name rather than throwing. Assigning null removes
        /// the entry; any other value adds or replaces it. Replacing the current name's entry
        /// leaves the old control in the container while CurrentControl returns the new one.
        /// </summary>
        public Control this[string name]
        {
            get
            {
                Guard.ThrowIfArgumentEmptyOrNull("name", name);

                Control result = null;

                controls.TryGetValue(name, out result);

                return result;
            }
            set
            {
                Guard.ThrowIfArgumentEmptyOrNull("name", name);

                if (value != null)
                {
                    if (controls.ContainsKey(name))
                    {
                        controls[name] = value;
                    }
                    else
                    {
                        controls.Add(name, value);
                    }
                }
                else
                {
                    controls.Remove(name);
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;

                OnNameChanged();
            }
        }

        [Browsable(false)]
        public string CurrentControlName
        {
            get
            {
                return _currentControlName;
            }
            protected set
            {
                _currentControlName = value;
            }
        }

        public Control CurrentControl
        {
            get
            {
                // Can still be null when the current name's entry was removed through the indexer.
                if (CurrentControlName != null)
                {
                    return this[CurrentControlName];
                }

                return null;
            }
        }

        public Control ContainerControl
        {
            get
            {
                return _container;
            }
            set
            {
                // OnContainerChanging runs before _container changes, so it still sees the old
                // container as ContainerControl.
                if (_container != value)
                {
                    OnContainerChanging(value);

                    _container = value;
                }
            }
        }

        public bool SwitchTo(string name)
        {
            return SwitchTo(name, ContainerControl, DefaultDockStyle);
        }

        public bool SwitchTo(string name, DockStyle dockStyle)
        {
            return SwitchTo(name, ContainerControl, dockStyle);
        }

        /// <summary>
        /// Returns true when the name is already current. In that case dockStyle is not applied, so
        /// SwitchTo("a", DockStyle.Top) keeps Fill on a current "a". Returns false when no control
        /// is registered and no handler supplies one; by then the previous control has already been
        /// removed, so nothing is shown.
        /// </summary>
        bool SwitchTo(string name, Control container, DockStyle dockStyle)
        {
            Guard.ThrowIfArgumentEmptyOrNull("name", name);
            Guard.ThrowIfArgumentNull("container", container);

            if (CurrentControlName == name)
            {
                return true;
            }

            RemoveCurrentControl(container);

            EnsureControlCreated(name);

            var target = this[name];

            if (target != null)
            {
                container.Controls.Add(target);

                CurrentControlName = name;

                target.Dock = dockStyle;

                return true;
            }

            return false;
        }

        public void Remove(string name)
        {
            Remove(name, ContainerControl);
        }

        /// <summary>
        /// An unknown name is ignored. If the name is current, its control first leaves the
        /// container so the container does not keep a control the switcher no longer tracks.
        /// </summary>
        public void Remove(string name, Control container)
        {
            var target = this[name];

            if (target != null)
            {
                if (CurrentControlName == name)
                {
                    RemoveCurrentControl(container);
                }

                controls.Remove(name);
            }
        }

        public void RemoveCurrentControl()
        {
            RemoveCurrentControl(ContainerControl);
        }

        /// <summary>
        /// Clears the current name, so the next SwitchTo to the same name adds the control again.
        /// </summary>
        void RemoveCurrentControl(Control container)
        {
            if (!String.IsNullOrEmpty(CurrentControlName))
            {
                var current = this[CurrentControlName];

                container.Controls.Remove(current);

                CurrentControlName = null;
            }
        }

        /// <summary>
        /// Handlers are asked only for a name with no entry. A null answer adds nothing, so the
        /// next switch to that name asks again.
        /// </summary>
        protected void EnsureControlCreated(string name)
        {
            if (!controls.ContainsKey(name))
            {
                Control newControl = RequestCreateControl(name);

                if (newControl != null)
                {
                    controls.Add(name, newControl);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no subscriber. All handlers share one args object, so the
        /// last handler to set NewControl decides.
        /// </summary>
        protected Control RequestCreateControl(string name)
        {
            Guard.ThrowIfArgumentEmptyOrNull("name", name);

            Control result = null;

            // The local copy keeps the delegate from turning null between the check and the call.
            var handler = CreateControl;

            if (handler != null)
            {
                CreateControlEventArgs args = new CreateControlEventArgs(name);

                handler(this, args);

                result = args.NewControl;
            }

            return result;
        }

        void OnContainerChanging(Control newContainer)
        {
            if (!String.IsNullOrEmpty(CurrentControlName))
            {
                var current = this[CurrentControlName];

                // Saved because RemoveCurrentControl clears CurrentControlName.
                string temp = CurrentControlName;
                RemoveCurrentControl(ContainerControl);

                if (newContainer != null)
                {
                    // Passes newContainer because _container still holds the old one; the control
                    // keeps the Dock it had before the move.
                    SwitchTo(temp, newContainer, current.Dock);
                }
            }
            else
            {
                if (DesignMode)
                {
                    if (newContainer != null)
                    {
                        // The placeholder is built once and reused on later container changes.
                        if (!controls.ContainsKey(placeHolderName))
                        {
                            PlaceHolder placeholder = new PlaceHolder();

                            placeholder.Message = GetPlaceHolderMessage();
                            placeholder.BackColor = SystemColors.ControlDarkDark;
                            placeholder.ForeColor = SystemColors.ControlLightLight;

                            controls.Add(placeHolderName, placeholder);
                        }

                        SwitchTo(placeHolderName, newContainer, DefaultDockStyle);
                    }
                }
            }
        }

        void OnDefaultDockStyleChanged()
        {
            // Re-applies the dock style only in the designer. SwitchTo would return early for the
            // control already current, so its Dock is set directly.
            if (DesignMode && !String.IsNullOrEmpty(CurrentControlName) && ContainerControl != null)
            {
                CurrentControl.Dock = DefaultDockStyle;
            }
        }

        /// <summary>
        /// Only a placeholder's message is refreshed; other controls are left alone.
        /// </summary>
        void OnNameChanged()
        {
            if (DesignMode)
            {
                if (!String.IsNullOrEmpty(CurrentControlName))
                {
                    var current = this[CurrentControlName];

                    if (current is PlaceHolder)
                    {
                        PlaceHolder placeholder = current as PlaceHolder;

                        placeholder.Message = GetPlaceHolderMessage();
                    }
                }
            }
        }

        /// <summary>
        /// Name "switcher1" gives "Controls from Control Switcher(switcher1) will be added here.";
        /// a null or empty Name gives "Unnamed".
        /// </summary>
        string GetPlaceHolderMessage()
        {
            return String.Format("Controls from Control Switcher({0}) will be added here.",
                String.IsNullOrEmpty(Name) ? "Unnamed" : Name);
        }
    }
}
