/*
 * A user control that shows one data object through a list of bindings and runs an edit cycle over
 * it: Modify begins editing, Accept writes the controls back to the data and raises DataModified,
 * and Cancel reloads the controls from the data. Subclasses fill the bindings and switch their
 * controls on and off through the virtual hooks. A BeginEdit call made before load is remembered
 * and carried out once OnLoad has built the bindings. Replacing Data while editing first asks the
 * user whether to keep the changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zendedex.UI.Forms
{
        /// <summary>
    /// 显示、编辑数据库数据
    /// </summary>
    public partial class DataDetailViewer : UserControl, IEditableObject
    {
        #region DataModifiedEventArgs

        public class DataModifiedEventArgs : EventArgs
        {
            private object _data;
            public DataModifiedEventArgs(object data)
            {
                _data = data;
            }

            public object Data
            {
                get
                {
                    return _data;
                }
            }
        }
        #endregion
        #region event and delegates
        public event EventHandler<DataModifiedEventArgs> DataModified;
        #endregion
        #region fields
        bool _isEditing;
        protected object _data;
        private string _dataTypeName;
        #endregion


        #region properties

        /// <summary>
        /// 编辑状态
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            protected set
            {
                _isEditing = value;
            }
        }

        #region data
        /// <summary>
        /// 数据
        /// </summary>
        public object Data
        {
            get { return _data; }
            set
            {
                // Reference comparison: assigning the same object again skips both the prompt and
                // the update.
                if (_data != value)
                {
                    if (CanChangeDataSource())
                    {
                        // The setter stores nothing itself; the new object reaches _data only if
                        // an override of UpdateDataSource assigns it.
                        UpdateDataSource(value);
                    }
                }
            }
        }

        public string DataTypeName
        {
            get { return _dataTypeName; }
        }
        #endregion
        #endregion

        #region constructors and destructors

        public DataDetailViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The data is stored here, but the bindings to it are only built in OnLoad.
        /// </summary>
        public DataDetailViewer(string dataTypeName, object data)
        {
            _dataTypeName = dataTypeName;
            _data = data;
            InitializeComponent();
        }

        #endregion

        #region methods
        /// <summary>
        /// Until OnLoad sets this, BeginEdit only records that editing was requested.
        /// </summary>
        bool _dataBindingInitialized = false;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitializeDataBindings(Data);
            _dataBindingInitialized = true;
            // IsEditing is true here only if BeginEdit ran before load; it is cleared so that
            // BeginEdit takes its full path and shows the Accept and Cancel buttons.
            if (!IsEditing) DisableEditableControls();
            else
            {
                IsEditing = false;
                BeginEdit();
            }
        }

        /// <summary>
        /// Returns true when not editing. While editing, Yes accepts through EndEdit, No reverts
        /// through CancelEdit, and Cancel or closing the box returns false so nothing changes.
        /// </summary>
        bool CanChangeDataSource()
        {
            if (IsEditing)
            {
                switch (MessageBox.Show("Accept all changes?", "Updater", MessageBoxButtons.YesNoCancel))
                {
                    case System.Windows.Forms.DialogResult.Yes:
                        EndEdit();
                        return true;
                    case System.Windows.Forms.DialogResult.No:
                        CancelEdit();
                        return true;
                    default:
                        break;
                }
                return false;
            }
            else return true;
        }
        #region DataBinding
        protected List<Binding> bindings = new List<Binding>();

        protected Binding GetBinding(string propertyName, string dataMember)
        {
            Binding binding = new Binding(propertyName, Data, dataMember);
            // Never: values reach the data only through the explicit WriteValue in WriteData, so
            // edits stay in the controls until Accept.
            binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            return binding;
        }
        #endregion

        #region edit

        public void BeginEdit()
        {
            // Before load the request is kept as IsEditing true, and OnLoad calls BeginEdit again.
            if (!_dataBindingInitialized)
            {
                IsEditing = true;
                return;
            }
            if (!IsEditing)
            {
                cancelChangeButton.Visible = true;
                IsEditing = true;
                modifyButton.Visible = false;
                acceptChangeButton.Visible = true;
                // Stops changes in the data from overwriting what the user is typing while
                // editing.
                bindings.ForEach(binding => { binding.ControlUpdateMode = ControlUpdateMode.Never; });
                OnBeginEdit();
            }

            // Runs even when already editing, so a second BeginEdit re-enables the controls
            // without repeating OnBeginEdit.
            EnableEditableControls();
        }

        //入口点，处理取消事件
        public void CancelEdit()
        {
            EndEdit(false);
        }

        public void EndEdit()
        {
            EndEdit(true);
        }

        protected void EndEdit(bool acceptChanges)
        {
            if (IsEditing)
            {
                IsEditing = false;
                modifyButton.Visible = true;
                acceptChangeButton.Visible = false;
                cancelChangeButton.Visible = false;
                // The subclass hook runs before the data is written or reread.
                OnEndEdit(acceptChanges);
                if (!acceptChanges)
                {
                    // Rejecting reloads every control from the data, discarding the typed values.
                    BindData();
                }
                else
                {
                    WriteData();
                    // Raised only after WriteData has pushed and reread every binding, carrying
                    // the current Data.
                    OnDataModified();
                }
                // Changes in the data source reach the controls again once editing ends.
                bindings.ForEach(binding => { binding.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged; });
            }

            // Runs even when not editing, so the controls always end up disabled.
            DisableEditableControls();

        }

        private void WriteData()
        {
            // Each binding pushes its control value into the data, then BindData rereads them all,
            // so the controls show what the data now holds.
            bindings.ForEach(binding => { binding.WriteValue(); });

            BindData();
        }

        public void BindData()
        {
            bindings.ForEach(binding => { binding.ReadValue(); });
        }
        #endregion

        protected virtual void UpdateDataSource(object data)
        {
        }

        protected virtual void OnBeginEdit()
        {
        }

        protected virtual void OnEndEdit(bool acceptChanges)
        {
        }

        protected virtual void InitializeDataBindings(object Data)
        {
        }

        protected virtual void DisableEditableControls()
        { }

        protected virtual void EnableEditableControls()
        {
        }

        private void cancelChangeButton_Click(object sender, EventArgs e)
        {
            // Same path as CancelEdit: ends editing without writing.
            EndEdit(false);
        }

        private void acceptChangeButton_Click(object sender, EventArgs e)
        {
            EndEdit();
        }

        private void modifyButton_Click(object sender, EventArgs e)
        {
            BeginEdit();
        }

        private void OnDataModified()
        {
            // DataModified is raised only when at least one handler is attached.
            if (DataModified != null)
            {
                DataModified(this, new DataModifiedEventArgs(Data));
            }
        }
        #endregion
    }
}
